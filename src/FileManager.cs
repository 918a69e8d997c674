/*
 * Reads, writes and deletes UTF-8 text files under Application.persistentDataPath, logging any
 * exception instead of throwing it. WriteFile reports success as a bool. ReadFile returns an empty
 * string both for a missing file and for a failed read.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class FileManager
{
    public static bool WriteFile(string FileName, string Text)
    {
        try
        {
            // File.Create truncates an existing file, so each write replaces the whole content.
            using (FileStream fs = File.Create(Application.persistentDataPath + "//" + FileName))
            {
                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    sw.Write(Text);
                    sw.Flush();
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            return false;
        }

        return true;
    }

    public static string ReadFile(string FileName)
    {
        string FullPath = Application.persistentDataPath + "//" + FileName;
        // A missing file yields an empty string, which callers cannot tell apart from an empty
        // file.
        if (!File.Exists(FullPath))
        {
            return string.Empty;
        }

        string FileText = string.Empty;
        try
        {
            using (FileStream fs = File.Open(FullPath, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
                {
                    FileText = sr.ReadToEnd();
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            return string.Empty;
        }

        return FileText;
    }


    public static void DeleteFile(string FileName)
    {
        string FullPath = Application.persistentDataPath + "/" + FileName;
        // Deleting a file that does not exist returns silently.
        if (!File.Exists(FullPath))
        {
            return;
        }
        try
        {
            File.Delete(FullPath);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }
}
