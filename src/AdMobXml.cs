/*
 * Keeps AdMob ad keys per device type in an XML file under Resources/AdMob, with a keys root
 * holding IPHONE, IPAD and ANDROID elements. ExistFile creates the folders and an empty template
 * file when they are absent. SaveXmlFile loads that file and overwrites the three keys, so
 * ExistFile should run before it. Getkey reads the keys back through Unity's Resources loading, as
 * the TextAsset Unity imports, rather than from the disk path.
 */
using System.IO;
using UnityEngine;
using System.Xml;

public class AdMobXml
{
    static string txtPath = Application.dataPath + "/Resources/AdMob/Apikey.xml";

    public static void ExistFile()
    {
        CheckDirectory();
        CheckFile();
    }

    public static string Getkey(string platform)
    {
        string keyValue = string.Empty;

        // The path is relative to a Resources folder and has no extension, matching txtPath.
        TextAsset xmlFile = Resources.Load("AdMob/Apikey") as TextAsset;

        // Returns empty when Unity has not yet imported the file.
        if (xmlFile == null)
        {
            Debug.Log(" Please Waitting Importing Assets File! and Check Your Resource/AdMob Folder Loading..");
            return string.Empty;
        }

        XmlDocument document = new XmlDocument();
        // Stops the parser from fetching external entities or DTDs.
        document.XmlResolver = null;
        document.LoadXml(xmlFile.text);
        XmlNode node = document.SelectSingleNode("keys");
        // platform must match an element name exactly, for example "ANDROID".
        XmlNode childNode = node.SelectSingleNode(platform);
        keyValue = childNode.InnerText.ToString();

        return keyValue;
    }

    private static void CheckDirectory()
    {
        // Creates each missing folder level separately, parent first.
        if (Directory.Exists(Application.dataPath + "/Resources") == false)
        {
            Directory.CreateDirectory(Application.dataPath + "/Resources");
            Debug.Log("Resource Directory Not Exists! // Maked Directory");
        }

        if (Directory.Exists(Application.dataPath + "/Resources/AdMob") == false)
        {
            Directory.CreateDirectory(Application.dataPath + "/Resources/AdMob");
            Debug.Log("AdMob Directory Not Exists! // Maked Directory");
        }
    }

    private static void CheckFile()
    {
        if (File.Exists(txtPath) == false)
        {
            XmlDocument xmlDoc = new XmlDocument();

            XmlDeclaration xmldecl;
            // The template elements have empty text until SaveXmlFile fills them.
            xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            xmlDoc.AppendChild(xmldecl);

            XmlElement root = xmlDoc.CreateElement("keys");

            XmlElement iphone = xmlDoc.CreateElement("IPHONE");
            iphone.InnerText = string.Empty;

            XmlElement ipad = xmlDoc.CreateElement("IPAD");
            ipad.InnerText = string.Empty;

            XmlElement android = xmlDoc.CreateElement("ANDROID");
            android.InnerText = string.Empty;

            root.AppendChild(iphone);
            root.AppendChild(ipad);
            root.AppendChild(android);

            xmlDoc.AppendChild(root);
            xmlDoc.Save(txtPath);
        }
    }

    public static void SaveXmlFile(string Iphone_Key, string Ipad_Key, string Android_Key)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(txtPath);

        XmlElement root = xmlDoc.DocumentElement;
        // Clears the old key elements so that rewriting the keys does not duplicate them.
        root.RemoveAll();

        XmlElement iphone = xmlDoc.CreateElement("IPHONE");
        iphone.InnerText = Iphone_Key;

        XmlElement ipad = xmlDoc.CreateElement("IPAD");
        ipad.InnerText = Ipad_Key;

        XmlElement android = xmlDoc.CreateElement("ANDROID");
        android.InnerText = Android_Key;

        root.AppendChild(iphone);
        root.AppendChild(ipad);
        root.AppendChild(android);

        xmlDoc.Save(txtPath);
    }
}
