/*
 * Queues log text in a static list and appends it to outLog.txt under the persistent data path
 * once per frame. Awake publishes the static Instance and deletes any file left from an earlier
 * run, so Log calls through Instance only work after Awake. Log queues text when OutPrint is set
 * and echoes it to the Unity console when LogPrint is set.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class Output :MonoBehaviour {
    public static Output Instance;
    private static List<string> mWriteTxt = new List<string>();
    public bool LogPrint=false;
    private string outpath;
    public bool OutPrint = true;

    void Awake()
    {
        Instance = this;
        outpath = Application.persistentDataPath + "/outLog.txt";
        if (File.Exists(outpath))
        {
            File.Delete(outpath);//清空Log.txt
        }
    }
    void Update()
    {
        if (OutPrint)
        {
            if (mWriteTxt.Count>0)
            {
                // The snapshot is written in list order, so each Remove by value takes the front
                // entry, even when two queued lines are equal.
                string[] temp = mWriteTxt.ToArray();
                for (int i = 0; i < temp.Length; i++)
                {
                    using(StreamWriter sw = new StreamWriter(outpath, true, Encoding.UTF8))
                    {
                        sw.WriteLine(temp[i]);
                    }
                    mWriteTxt.Remove(temp[i]);
                }
            }
        }
    }
    public void Log(object strObj) 
    { 
        if (OutPrint)
        {
            mWriteTxt.Add(strObj.ToString());
        }
        if (LogPrint)
        {
            Debug.Log(strObj.ToString());
        }
    }
}    
