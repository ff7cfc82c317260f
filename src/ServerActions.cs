using System.Collections;
using UnityEngine;
using System.IO;

public class ServerActions : MonoBehaviour
{
    /// <summary>
    /// Singleton: the first instance survives scene loads and any later copy destroys itself.
    /// </summary>
    private static ServerActions m_ServerActions = null;
    string fileName = string.Empty;

    void Awake()
    {
        if (m_ServerActions == null)
        {
            m_ServerActions = this;
            DontDestroyOnLoad(this);
            fileName = Application.persistentDataPath + "/" + Constants.WebServiceParameters.DOWNLOADED_XML_NAME;
            // The download starts once per app run, because only the first instance reaches this
            // line.
            StartCoroutine("DownloadFile");
        }
        else if (m_ServerActions != this)
        {
            Destroy(gameObject);
        }
    }

    IEnumerator DownloadFile()
    {
        WWW www = new WWW(Constants.WebServiceParameters.JOKES_URL);
        yield return www;

        // On failure nothing is written, and the downloaded flag and data path stay unchanged.
        if (www.error == null)
        {
            Constants.WebServiceParameters.ZombiezJokesDownloaded = true;
            // File.CreateText overwrites any jokes file cached by an earlier run.
            StreamWriter stream = File.CreateText(fileName);
            stream.Write(www.text);
            stream.Close();
            // The path is set only after the file has been written and closed.
            Constants.WebServiceParameters.ZOMBIEZ_XML_DATA_PATH = fileName;
        }
    }
}
