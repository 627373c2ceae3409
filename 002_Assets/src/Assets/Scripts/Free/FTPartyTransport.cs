/*
 * Requests a small text response over HTTP inside a coroutine and sets isChris to true only when
 * the body's first line is exactly "1". hasReadData becomes true once a body was read without an
 * exception, and isDone is false only while the request runs.
 */
using System.Collections;
using UnityEngine;
using System;
using LitJson;

public class FTPartyTransport{
	
	public static string BASE_URL = "http://webcache.example:57777/webcache/com.lantevan.sniperzombie/q?k=chris";
	
	public bool isChris;
	
	public bool hasReadData;
	
	private bool _isDone = true;
	
	public FTPartyTransport() {
	}

	public IEnumerator LoadCoroutine() {
		_isDone = false;
    	WWW www = new WWW(BASE_URL);
    	
        yield return www;	

		if (www.error != null) {
			Debug.Log(www.error);
		} else {
			try {
				string json = www.text;
				
				Debug.Log("www:" + json);
				
				string[] lines = json.Split('\n');
				
				if (lines.Length > 0) {
					// Split leaves any carriage return on the line, so a body of "1\r\n" does not
					// match.
					if (lines[0].Equals("1")) {
						isChris = true;
					} else {
						isChris = false;
					}
				}
				
				hasReadData = true;
				
			} catch(Exception e) {
				Debug.Log(e);
			}
		}
		_isDone = true;
	}
	
	public bool isDone {
		get {
			return _isDone;
		}
	}
}
