/*
 * Packs every exported data file into one blob of gzip-compressed entries plus a JSON index, and
 * at runtime loads both back into an in-memory map from file name to decompressed text. zipAllData
 * writes res.db, the compressed bytes laid end to end, and res1.db, a list of name, offset and
 * length records. readAllVf reads the two files, slices each record out of the blob and inflates
 * it. InitDataSource must run before getJsonFromZipFile can return anything, and isInited makes it
 * load only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using UnityEngine;
using Newtonsoft.Json;
using ICSharpCode.SharpZipLib.GZip;


public class DataSource
{
    /// <summary>
    /// One index record: n is the entry name, o its byte offset in res.db and l its compressed
    /// length. The JSON in res1.db uses these field names as keys.
    /// </summary>
    class VirtualFile   
    {
        public string n;
        public int o;  //开始的地址
        public int l; //长度为l的字符流
    }

    public static bool bFileSave = true;
    /// <summary>
    /// init sets this true only after readAllVf returns, so isReady stays false if loading throws.
    /// </summary>
    private static bool state = false;

    void Start()
    {
    }

    void Awake()
    {
    }

    public static bool isInited = false;
    public static string kfc = "asdf";
    public static string mdl = "htvd";

    /// <summary>
    /// Filled by readAllVf. Keys are bare file names and values are the decompressed UTF-8 text.
    /// </summary>
    public static Dictionary<string, string> vfMap = new Dictionary<string, string>();

    public static void InitDataSource()
    {
        if (!isInited)
        {
            init();
            isInited = true;
        }
    }

    public static bool isReady()
    {
        return state;
    }

    /// <summary>
    /// Inflates the gzip block in 4096-byte chunks until Read returns 0, then decodes the whole
    /// result as UTF-8.
    /// </summary>
    private static string unzipBytes(byte[] bytes)
    {
        MemoryStream ms = new MemoryStream(bytes);
        GZipInputStream gzip = new GZipInputStream(ms);
        MemoryStream outBuffer = new MemoryStream();
        int i;
        byte[] buffer = new byte[4096];
        while ((i = gzip.Read(buffer, 0, buffer.Length)) != 0)
        {
            outBuffer.Write(buffer, 0, i);
        }
        outBuffer.Close();
        return Encoding.UTF8.GetString(outBuffer.ToArray());
    }

    public static void readAllVf()
    {
        IList<VirtualFile> listVfs;

        // Both files are read whole into memory. The second holds the JSON index that tells where
        // each entry starts in the first.
        FileStream fileStream = new FileStream(Tools.getPersistentFilePath("res.db", true), FileMode.Open, FileAccess.Read);
        byte[] bytes = new byte[fileStream.Length];
        fileStream.Read(bytes, 0, bytes.Length);
        fileStream.Close();

        FileStream fileDescStream = new FileStream(Tools.getPersistentFilePath("res1.db", true), FileMode.Open, FileAccess.Read);
        byte[] bytesDesc = new byte[fileDescStream.Length];
        fileDescStream.Read(bytesDesc, 0, bytesDesc.Length);
        fileDescStream.Close();

        string datasDesc = Encoding.UTF8.GetString(bytesDesc);
        listVfs = JsonConvert.DeserializeObject<IList<VirtualFile>>(datasDesc);

        for (int i = 0; i < listVfs.Count; i++)
        {

            // Example: a record with o 120 and l 80 copies bytes 120 to 199 of res.db. A range
            // past the end of the blob makes Array.Copy throw.
            byte[] item = new byte[listVfs[i].l];

            Array.Copy(bytes, listVfs[i].o, item, 0, listVfs[i].l);

            string orgin = unzipBytes(item);
            // Add throws on a name already in the map, so calling readAllVf a second time on the
            // same map fails.
            vfMap.Add(listVfs[i].n, orgin);
            
        }
    }

    private static byte[] getFileBytes(string path)
    {
        FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
        byte[] bytes = new byte[fileStream.Length];
        fileStream.Read(bytes, 0, bytes.Length);

        fileStream.Close();

        return bytes;
    }
  


    private static string memUnZip(byte[] press)
    {
        return Encoding.UTF8.GetString(press);
    }

    public static string getJsonFromZipFile(string path)
    {
        string value = string.Empty;
        // On a miss TryGetValue sets value to null, so unknown names return null, not an empty
        // string.
        vfMap.TryGetValue(path, out value);
        return value;
    }


    private static byte[] memZip(byte[] binary)
    {

        MemoryStream msTemp = new MemoryStream();
        GZipOutputStream gos = new GZipOutputStream(msTemp);

        gos.Write(binary, 0, binary.Length);
        // Closing the gzip stream writes its trailer. ToArray still returns the bytes after the
        // MemoryStream is closed.
        gos.Close();

        msTemp.Close();

        return msTemp.ToArray();
    }

    public static void zipAllData()
    {
        List<VirtualFile> listVf = new List<VirtualFile>();

        // Only files directly in ExportData are packed. Subfolders are not searched.
        string path = UnityEngine.Application.streamingAssetsPath + "/../2dfight/ExportData/";
        string[] paths = System.IO.Directory.GetFiles(path);

        UnityEngine.Debug.Log("zip path = " + path);

        FileStream resOrginFileStream;
        FileStream resDescFileStream;

        //  ANDROID 特殊处理
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            resOrginFileStream = new FileStream("file://" + UnityEngine.Application.streamingAssetsPath + "/res.db", FileMode.Create, FileAccess.Write);
            resDescFileStream = new FileStream("file://" + UnityEngine.Application.streamingAssetsPath + "/res1.db", FileMode.Create, FileAccess.Write);
        }
        else
        { 
            resOrginFileStream = new FileStream(UnityEngine.Application.streamingAssetsPath + "/res.db", FileMode.Create, FileAccess.Write);
            resDescFileStream = new FileStream(UnityEngine.Application.streamingAssetsPath + "/res1.db", FileMode.Create, FileAccess.Write);
        }



        int beginIndex = 0;

        char[] chss = { '\\', '/' };
        for (int i = 0; i < paths.Length; i++)
        {
            // Skips Unity .meta files and the two output files so they are not packed into
            // themselves. This is a substring test, so any path containing these texts is skipped.
            if (paths[i].Contains(".meta") || paths[i].Contains("res.db") || paths[i].Contains("res1.db"))
                continue;

            byte[] press = memZip(getFileBytes(paths[i]));

            VirtualFile vf = new VirtualFile();

            // The key is the file name, the text after the last backslash or slash; lookups must use
            // exactly this name.
            string[] tempbreak = paths[i].Split(chss);

            vf.n = tempbreak[tempbreak.Length - 1];
            vf.l = press.Length;
            // Offsets run on from the previous entry. If the first file compresses to 120 bytes it
            // gets o 0 and l 120, and the next one gets o 120.
            vf.o = beginIndex;
            listVf.Add(vf);

            resOrginFileStream.Write(press, 0, press.Length);

            beginIndex += press.Length;
        }

        //记录struct
        string data = JsonConvert.SerializeObject(listVf);
        byte[] desc = Encoding.UTF8.GetBytes(data);

        resDescFileStream.Write(desc, 0, desc.Length);

        resDescFileStream.Flush();
        resDescFileStream.Close();

        resOrginFileStream.Flush();
        resOrginFileStream.Close();



        UnityEngine.Debug.Log("Zip All Data Success!!");    
    }


    private static void init()
    {
        readAllVf();
        state = true;
    }
}
