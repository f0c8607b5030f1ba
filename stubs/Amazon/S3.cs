// Stand-in for the AWS SDK's S3 (Amazon.S3, Amazon.S3.Model): a bucket is a folder under GAME_CLOUD_DIR, an object a file
// named by its (escaped) key; post, list and get are done on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Amazon.Runtime;
using Amazon.S3.Model;

namespace Amazon.S3
{
	public enum S3CannedACL { PublicReadWrite }

	public interface IAmazonS3
	{
		void PostObjectAsync(PostObjectRequest request, Action<AmazonServiceResult<PostObjectRequest, PostObjectResponse>> callback);
		void ListObjectsAsync(ListObjectsRequest request, Action<AmazonServiceResult<ListObjectsRequest, ListObjectsResponse>> callback);
		void GetObjectAsync(string bucketName, string key, Action<AmazonServiceResult<GetObjectRequest, GetObjectResponse>> callback);
	}

	public class AmazonS3Client : IAmazonS3
	{
		/// <summary>
		/// Credentials and region are ignored here, unlike the real client.
		/// </summary>
		public AmazonS3Client(AWSCredentials credentials, RegionEndpoint region) { }

		static string Bucket(string name) => Cloud.Dir(Path.Combine("s3", name));

		public void PostObjectAsync(PostObjectRequest request, Action<AmazonServiceResult<PostObjectRequest, PostObjectResponse>> callback) =>
			Cloud.Run(request, () =>
			{
				if (string.IsNullOrEmpty(request.Bucket) || string.IsNullOrEmpty(request.Key) || request.InputStream == null)
					throw new AmazonServiceException("InvalidRequest: bucket, key and content are needed");
				Directory.CreateDirectory(Bucket(request.Bucket));
				// CannedACL, Region and Path of the request are ignored; the object is just
				// written, replacing any with the same key.
				using (var file = File.Create(Path.Combine(Bucket(request.Bucket), Uri.EscapeDataString(request.Key)))) request.InputStream.CopyTo(file);
				return new PostObjectResponse();
			}, callback);

		// Keys in order; a bucket that was never written is empty.
		public void ListObjectsAsync(ListObjectsRequest request, Action<AmazonServiceResult<ListObjectsRequest, ListObjectsResponse>> callback) =>
			Cloud.Run(request, () =>
			{
				string dir = Bucket(request.BucketName);
				// Every key comes back in one response, while real S3 returns at most 1000 per
				// call and marks the rest as truncated.
				var keys = Directory.Exists(dir) ? Directory.GetFiles(dir).Select(f => Uri.UnescapeDataString(Path.GetFileName(f))).OrderBy(k => k, StringComparer.Ordinal) : Enumerable.Empty<string>();
				return new ListObjectsResponse { S3Objects = keys.Select(k => new S3Object { Key = k }).ToList() };
			}, callback);

		public void GetObjectAsync(string bucketName, string key, Action<AmazonServiceResult<GetObjectRequest, GetObjectResponse>> callback) =>
			Cloud.Run(new GetObjectRequest { BucketName = bucketName, Key = key }, () =>
			{
				string file = Path.Combine(Bucket(bucketName), Uri.EscapeDataString(key ?? ""));
				if (string.IsNullOrEmpty(key) || !File.Exists(file)) throw new AmazonServiceException("NoSuchKey: the specified key does not exist: " + key);
				return new GetObjectResponse { ResponseStream = new ResponseStream(File.ReadAllBytes(file)) };
			}, callback);
	}

	// The object's body as it comes over the network: one Read gives at most a packet's bytes, however many are asked for.
	sealed class ResponseStream : MemoryStream
	{
		const int Packet = 1400;
		public ResponseStream(byte[] body) : base(body, false) { }
		public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, Packet));
		public override int Read(Span<byte> buffer) => base.Read(buffer.Slice(0, Math.Min(buffer.Length, Packet)));
	}
}

namespace Amazon.S3.Model
{
	public class PostObjectRequest
	{
		public string Bucket { get; set; }
		public string Key { get; set; }
		public Stream InputStream { get; set; }
		public RegionEndpoint Region { get; set; }
		public S3CannedACL CannedACL { get; set; }
		public string Path { get; set; }
	}

	public class PostObjectResponse { }

	public class ListObjectsRequest
	{
		public string BucketName { get; set; }
	}

	public class ListObjectsResponse
	{
		public List<S3Object> S3Objects { get; set; }
	}

	public class S3Object
	{
		public string Key { get; set; }
	}

	public class GetObjectRequest
	{
		public string BucketName { get; set; }
		public string Key { get; set; }
	}

	public class GetObjectResponse
	{
		public Stream ResponseStream { get; set; }
	}
}
