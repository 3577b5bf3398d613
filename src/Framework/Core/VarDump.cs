/*
 * Lists every public field of an object as "name=value" strings and also logs each one. Properties
 * and non-public fields are not included.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;

namespace Client.Framework.Core
{
static class VarDump
{

	/// <summary>
	/// 全てのフィールド値を String[] で返します。
	/// </summary>
	/// <param name="obj">対象のデータを含んだオブジェクト</param>
	/// <returns>全てのフィールド値を含んだ配列</returns>
	public static string[] Dump(object obj)
	{
		List<string> list = new List<string>();

		// GetFields() with no flags returns public fields only.
		FieldInfo[] f = obj.GetType().GetFields();
		foreach (FieldInfo fi in f)
		{
			string output = string.Format("{0}={1}", fi.Name, fi.GetValue(obj));
			Debug.Log (output);
			list.Add( output );
		}

		return list.ToArray();
	}
}
}
