/*
 * Small helpers: copy-and-change for Color and Vector3 components, a string array lookup,
 * recursive layer setting and an empty-string test.
 */
using UnityEngine;

public static class Extensions
{
	public static Color WithAlpha(this Color c, float a)
	{
		// Color is a struct, so only the copy passed in changes, and the caller's value stays as
		// it was.
		c.a = a;
		return c;
	}

	public static Color WithRed(this Color c, float r)
	{
		c.r = r;
		return c;
	}

	public static Color WithGreen(this Color c, float g)
	{
		c.g = g;
		return c;
	}

	public static Color WithBlue(this Color c, float b)
	{
		c.b = b;
		return c;
	}

	public static Vector3 WithX(this Vector3 v, float x)
	{
		v.x = x;
		return v;
	}
	public static Vector3 WithY(this Vector3 v, float y)
	{
		v.y = y;
		return v;
	}

	public static Vector3 WithZ(this Vector3 v, float z)
	{
		v.z = z;
		return v;
	}

	public static bool HasString(this string[] s, string ss)
	{
		// Compares with string equality, so case matters.
		foreach (string x in s)
		{
			if (x == ss)
			{
				return true;
			}
		}
		return false;
	}

	public static void SetLayerRecursively(this GameObject go, int layer)
	{
		go.layer = layer;
		// Visits every descendant depth first, child by child.
		foreach (Transform j in go.transform)
		{
			j.gameObject.SetLayerRecursively(layer);
		}
	}

	public static bool isNullOrEmpty(this string s)
	{
		if (s == null || s == string.Empty)
		{
			return true;
		}
		return false;
	}
}
