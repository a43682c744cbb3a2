// Plain stand-in of the Facebook SDK (FB and FBResult without a namespace, the delegates and
// HttpMethod in namespace Facebook, as the game uses them), written from the game's calls only;
// it is not the SDK and reaches no network. Login always succeeds; every call answers its
// callback at once with an FBResult whose Text is a JSON answer of success (no "cancelled",
// no "error"; an app request answers a "request" id). What is posted or sent prints a line.
using System.Collections.Generic;
using UnityEngine;
using Facebook;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod
	{
		POST
	}
}

public class FBResult
{
	internal FBResult(string text)
	{
		Text = text;
		Error = null;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB
{
	private static bool isLoggedIn;
	private static int nextId = 1;

	public static bool IsLoggedIn
	{
		get { return isLoggedIn; }
	}

	public static string AppId
	{
		get { return "YOUR_FACEBOOK_APP_ID"; }
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
	{
		if (onInitComplete != null) {
			onInitComplete();
		}
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		isLoggedIn = true;
		Answer(callback, "{\"is_logged_in\":true}");
	}

	public static void Logout()
	{
		isLoggedIn = false;
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
	{
		System.Console.WriteLine("FB.API " + query + " " + formData.fields["message"]);
		Answer(callback, "{\"id\":\"" + (nextId++) + "\"}");
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
	{
		System.Console.WriteLine("FB.API " + query + " " + string.Join(" ", formData));
		Answer(callback, "{\"success\":true}");
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
		string picture, string mediaSource, string actionName, string actionLink, string reference,
		Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		System.Console.WriteLine("FB.Feed " + linkCaption + " " + linkDescription);
		Answer(callback, "{\"id\":\"" + (nextId++) + "\"}");
	}

	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds,
		int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		System.Console.WriteLine("FB.AppRequest " + message);
		Answer(callback, "{\"request\":\"" + (nextId++) + "\",\"to\":[]}");
	}

	private static void Answer(FacebookDelegate callback, string text)
	{
		if (callback != null) {
			callback(new FBResult(text));
		}
	}
}
