/*
 * Posts an in-app purchase record to PostUrl as a form with a hash attached, and logs whether the
 * server answered with the text done.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

public class LogManager : MonoBehaviour {
    public string PostUrl = string.Empty;
    public string Key = string.Empty;

    public IEnumerator InAppLog(string productId, string orderId, string signature, string market)
    {
        string _productId = productId;
        string _orderId = orderId; //주문번호
        string _signature = signature; //영수증
        string _market = market; //마켓넘버

        // The hash is the lower-case hex MD5 of productId, orderId and Key joined with no
        // separator.
        string hash = Md5Sum(_productId + _orderId + Key).ToLower();

        WWWForm form = new WWWForm();
        form.AddField("productId", _productId);
        form.AddField("orderId", _orderId);
        form.AddField("signature", _signature);
        form.AddField("market", _market);
        form.AddField("hash", hash);
        
        WWW www = new WWW(PostUrl, form);
        yield return www;

        while (!www.isDone)
        {            
            yield return null;
        }
        //문서가 맞으면 통과
        if (www.text == "done")
        {
            Debug.Log("Log Complete");
        }
        else
        {
            Debug.Log("Log Fail");            
        }
        yield return null;
    }

    //MD5로 인코딩하는 함수
    public string Md5Sum(string input)
    {
        MD5 md5 = MD5.Create();
        // ASCII encoding turns every non-ASCII character into '?' before hashing, so inputs that
        // differ only in such characters hash the same.
        byte[] inputBytes = Encoding.ASCII.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // X2 writes each of the 16 hash bytes as two upper-case hex digits, giving a
            // 32-character string.
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }
}
