// Stand-in for the AWS Mobile SDK for Unity (Amazon, Amazon.Runtime, Amazon.CognitoIdentity): regions, credentials, the
// results that the callbacks get, and the Unity initializer whose component runs the callbacks on the main thread.
using System;
using System.Collections.Generic;
using System.IO;
using Amazon.Runtime;
using UnityEngine;

namespace Amazon
{
	public sealed class RegionEndpoint
	{
		public string SystemName { get; }
		RegionEndpoint(string systemName) { SystemName = systemName; }
		public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");
		public static RegionEndpoint GetBySystemName(string systemName) => systemName == USEast1.SystemName ? USEast1 : new RegionEndpoint(systemName);
	}

	public static class AWSConfigs
	{
		public enum HttpClientOption { UnityWebRequest }
		public static HttpClientOption HttpClient { get; set; }
	}

	// The SDK answers on the main thread through a component on the object given here: the next frame's Update.
	public static class UnityInitializer
	{
		public static void AttachToGameObject(GameObject gameObject)
		{
			if (Cloud.dispatcher == null) Cloud.dispatcher = gameObject.AddComponent<CloudCallbacks>();
		}
	}

	sealed class CloudCallbacks : MonoBehaviour
	{
		internal readonly List<Action> pending = new List<Action>();

		void Update()
		{
			var now = pending.ToArray();
			pending.Clear();
			foreach (Action a in now) a();
		}
	}

	// The cloud store: the folder named by GAME_CLOUD_DIR (default: "cloud" under persistentDataPath).
	static class Cloud
	{
		internal static CloudCallbacks dispatcher;

		internal static string Dir(string part)
		{
			string dir = Environment.GetEnvironmentVariable("GAME_CLOUD_DIR");
			if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Application.persistentDataPath, "cloud");
			return Path.Combine(dir, part);
		}

		// The request is done at once; its answer reaches the callback on the next frame, as the SDK's do.
		internal static void Run<TRequest, TResponse>(TRequest request, Func<TResponse> work, Action<AmazonServiceResult<TRequest, TResponse>> callback)
		{
			if (dispatcher == null) throw new InvalidOperationException("AWS: UnityInitializer.AttachToGameObject was not called");
			var result = new AmazonServiceResult<TRequest, TResponse> { Request = request };
			try { result.Response = work(); }
			catch (Exception e) when (e is AmazonServiceException || e is IOException) { result.Exception = e; }
			dispatcher.pending.Add(() => callback(result));
		}
	}
}

namespace Amazon.Runtime
{
	public abstract class AWSCredentials { }

	public class AmazonServiceException : Exception
	{
		public AmazonServiceException(string message) : base(message) { }
	}

	public sealed class AmazonServiceResult<TRequest, TResponse>
	{
		public TRequest Request { get; internal set; }
		public TResponse Response { get; internal set; }
		public Exception Exception { get; internal set; }
	}
}

namespace Amazon.CognitoIdentity
{
	// Anonymous sign-in to the identity pool: the stand-in's store needs no keys.
	public class CognitoAWSCredentials : AWSCredentials
	{
		public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region) { }
	}
}
