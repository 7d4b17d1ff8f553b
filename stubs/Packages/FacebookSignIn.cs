// Stand-in for the Facebook SDK's sign-in, Graph API and share calls. Nobody is signed in: a
// sign-in fails, a share is cancelled and the Graph API answers an error, unless a test sets
// FB.IsLoggedIn; then the Graph API answers FB.GraphAnswer and a share goes through.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public enum HttpMethod { GET }

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult { }
	public interface IShareResult : IResult { }
	public interface IGraphResult : IResult { }

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	class Result : ILoginResult, IShareResult, IGraphResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; }
		public bool Cancelled { get; set; }
	}

	public static partial class FB
	{
		/// <summary>What the Graph API answers a signed-in test.</summary>
		public static string GraphAnswer = "{\"name\":\"\",\"picture\":{\"data\":{\"url\":\"\"}},\"friends\":{\"data\":[]}}";

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			callback?.Invoke(IsLoggedIn ? new Result() : new Result { Error = "Facebook sign-in is not available here" });
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			callback?.Invoke(IsLoggedIn ? new Result { RawResult = GraphAnswer } : new Result { Error = "Not signed in" });
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Debug.Log("Facebook share: " + contentURL);
			callback?.Invoke(IsLoggedIn ? new Result() : new Result { Cancelled = true });
		}
	}
}
