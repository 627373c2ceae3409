/*
 * Loads the word_en text resource into a dictionary from key to text, one tab-separated pair per
 * line, and looks words up by trimmed key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WordManager {
	private Dictionary<string,string> enDic;
	public WordManager () {
        enDic = new Dictionary<string, string>();
        TextAsset txt = Resources.Load("word_en", typeof(TextAsset)) as TextAsset;
        string[] lines = txt.text.Split('\n');
        for(int i = 0;i<lines.Length;i++)
        {
            string temp = lines[i];
            temp = temp.Trim();
            string[] words = temp.Split('\t');
            // Only trimmed lines with exactly two tab-separated fields are stored; blank or
            // malformed lines are skipped. A repeated key makes Add throw.
            if(words.Length == 2)
            {
                enDic.Add(words[0],words[1]);
            }
        }
	}
	public string GetWord(string key)
	{
		// Any lookup failure, such as an unknown key, is logged and returns an empty string.
		try{
		return enDic[key.Trim()].Trim();
		}catch{
		Debug.LogError("NotFoundKey:"+key);
		}
		return string.Empty;
	}
	/// <summary>
	/// Removes spaces, single and double quotes and line breaks from both ends.
	/// </summary>
	public static string Trim(string word){
		word = word.Trim(new char[]{' ','\'','"','\n','\r'});
		return word;
	}
}
