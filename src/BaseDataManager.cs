/*
 * Holds one lazily created instance, which is made on the first read of Instance and returned on
 * every later read.
 */
using UnityEngine;


   //游戏基本信息管理类
   public class BaseDataManager
    {
        static BaseDataManager instance;
        public static BaseDataManager Instance
        {
            get 
            {
                if (instance==null)
                {
                    instance=new BaseDataManager();
                }
                return instance;
            }
        }
    }
