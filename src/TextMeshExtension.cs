/*
 * String helpers for the stat and save code: a tk2dTextMesh setter, wrappers that pass strings
 * through StringEncoder, and parsers for already decoded numbers.
 */
using UnityEngine;

public static class TextMeshExtension
{
    /// <summary>
    /// TK2D Text Mesh 확장 메소드
    /// </summary>
    public static void SetText(this tk2dTextMesh mesh, string text)
    {
        if (mesh == null)
            return;
        // maxChars is raised to the text length before assigning, so longer text fits. text must
        // not be null.
        if (text.Length > mesh.maxChars)
            mesh.maxChars = text.Length;
        mesh.text = text;
        mesh.Commit();
    }

    public static string Descryption(this string str)
    {
        return StringEncoder.GetStringDescryption(str);
    }

    public static string Encryption(this string str)
    {
        return StringEncoder.SetStringEncryption(str);
    }

    // Plain (already decrypted) text to a number.
    public static int Int(this string str)
    {
        return int.Parse(str);
    }

    public static float Float(this string str)
    {
        return float.Parse(str);
    }
}
