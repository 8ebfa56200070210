/*
 * Loads key=value string pairs from a localization file in streaming assets and maps each
 * configured font to a variant for the device language. AfterInitInstance reads the file, fills
 * localStrs and builds fontsRelate from the fonts array. GetStr and GetLocalFont look in those
 * maps and fall back to what they were given when there is no entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Threading;

public class LocalizationController : Singleton<LocalizationController> {
    protected string sysLanguage;
    public string SysLanguage { get { return sysLanguage; } protected set { sysLanguage = value; } }
    [System.Serializable]
    public class FontLocal {
        public Font font;
        [System.Serializable]
       public struct LFont {
            public string language;
            public Font font;
        }
        public LFont[] lFont;
    }
    [SerializeField] protected FontLocal[] fonts;
    protected Dictionary<string, string> localStrs = new Dictionary<string, string>();
    protected Dictionary<Font, Font> fontsRelate = new Dictionary<Font,Font>();

    string fileLocals = string.Empty;
    /// <summary>
    /// Records the device language, and reads the file only if nothing has been read yet.
    /// </summary>
    void MoveFileTopresistPath() {
        SystemLanguage lang = Application.systemLanguage;
        SysLanguage = lang.ToString();
        if (fileLocals.Length == 0) {
            string filePath = Path.Combine(Application.streamingAssetsPath, "Localization/Localization.xml");
            CheckFileByPath(filePath);
        }  
    }
    void CheckFileByPath(string filePath) {
        // Paths with a URL scheme are fetched through WWW, and the loop blocks the calling thread,
        // polling every 20 ms, until the fetch is done.
        if (filePath.Contains("://")) {

            WWW www = new WWW(filePath);
            while (!www.isDone)
                Thread.Sleep(20);
            fileLocals = www.text;
        }
        else {

            fileLocals =  File.ReadAllText(filePath);
        }

    }

    public override void AfterInitInstance() {
        int loadS = 0;
        MoveFileTopresistPath();
        string[] alllines = fileLocals.Split('\n');
        foreach (string v in alllines) {
            try {
                if (v.Length < 3)
                    continue;
                if (v.Length >= 2 && v[0] == '/' && v[1] == '/') {

                    continue;
                }

                string[] currentRead = new string[2];
                // Turns "key = value" into "key=value" and splits at the first '=', so a value may
                // itself contain '='. A line without '=' makes Substring throw and a repeated key
                // makes Add throw; both are caught and skipped, so the first occurrence wins. A
                // backslash followed by n in a value becomes a real newline.
                string resV = v.Replace(" = ", "=");
                int eqIndex = resV.IndexOf('=');
                currentRead[0] = resV.Substring(0, eqIndex);
                currentRead[1] = resV.Substring(eqIndex + 1);
                localStrs.Add(currentRead[0], currentRead[1].Replace("\\n", "\n"));
                loadS++;
            }
            catch (Exception) {
            }
        }
        Debug.Log("LocalizationController: " + loadS + " lines loaded");
        //init fonts
        foreach (FontLocal v in fonts) {
            // Uses the first entry whose language matches, else the base font itself; each base
            // font must appear only once, because Dictionary.Add throws on a duplicate key.
            Font f = null;
            foreach (FontLocal.LFont y in v.lFont) {
                if (y.language == SysLanguage) {
                    f = y.font;
                    break;
                }
            }
            if (f== null){
                f = v.font;
            }
            fontsRelate.Add(v.font, f);
        }

    }

    void Awake() {
        InitInstance();
    }
    public Font GetLocalFont(Font font) {
        Font rF;
        if (fontsRelate.TryGetValue(font, out rF)) {
            return rF;
        }
        return font;
    }

    public string GetStr(string strID, string tag) {
        // {*} is replaced only when the id is longer than 3 characters and ends in '}'. For
        // example, "score_{*}" with tag "gold" looks up "score_gold", and that id is returned if
        // there is no entry.
        if (strID.Length > 3 && strID[strID.Length - 1] == '}') {
            strID = strID.Replace("{*}", tag);
        }
        string ret;
        if (!localStrs.TryGetValue(strID, out ret)) return strID;
        return ret;
    }

    public string GetStr(string strID) {
        string ret;
        if (!localStrs.TryGetValue(strID, out ret)) return strID;
        return ret;
    }
}
