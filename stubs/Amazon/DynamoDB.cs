// Stand-in for the AWS SDK's DynamoDB (Amazon.DynamoDBv2, .Model, .DataModel): tables are folders under GAME_CLOUD_DIR,
// one JSON file per item; put, get, query (key conditions, order, Limit, paging) and scan (filter) are done on them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;

namespace Amazon.DynamoDBv2
{
	public interface IAmazonDynamoDB
	{
		void QueryAsync(QueryRequest request, Action<AmazonServiceResult<QueryRequest, QueryResponse>> callback);
		void ScanAsync(ScanRequest request, Action<AmazonServiceResult<ScanRequest, ScanResponse>> callback);
	}

	public class AmazonDynamoDBClient : IAmazonDynamoDB
	{
		/// <summary>
		/// The credentials and region are ignored here; the real client signs its requests with
		/// them and sends them to that region.
		/// </summary>
		public AmazonDynamoDBClient(AWSCredentials credentials, RegionEndpoint region) { }

		public void QueryAsync(QueryRequest request, Action<AmazonServiceResult<QueryRequest, QueryResponse>> callback) =>
			Cloud.Run(request, () => Tables.Query(request), callback);

		public void ScanAsync(ScanRequest request, Action<AmazonServiceResult<ScanRequest, ScanResponse>> callback) =>
			Cloud.Run(request, () => Tables.Scan(request), callback);
	}

	// A table is a folder: "keys" names its hash key and range key (written when an item is saved), *.json are the items.
	static class Tables
	{
		static readonly JsonSerializerOptions json = new JsonSerializerOptions { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };

		static string Folder(string table) => Cloud.Dir(Path.Combine("dynamodb", table));

		static string FileOf(string table, AttributeValue hash, AttributeValue range) =>
			Path.Combine(Folder(table), Uri.EscapeDataString(hash.S ?? hash.N) + (range == null ? "" : " " + Uri.EscapeDataString(range.S ?? range.N)) + ".json");

		internal static void Put(string table, string hashName, string rangeName, Dictionary<string, AttributeValue> item)
		{
			Directory.CreateDirectory(Folder(table));
			File.WriteAllLines(Path.Combine(Folder(table), "keys"), rangeName == null ? new[] { hashName } : new[] { hashName, rangeName });
			File.WriteAllText(FileOf(table, item[hashName], rangeName == null ? null : item[rangeName]), JsonSerializer.Serialize(item, json));
		}

		internal static Dictionary<string, AttributeValue> Get(string table, AttributeValue hash, AttributeValue range)
		{
			string file = FileOf(table, hash, range);
			return File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, AttributeValue>>(File.ReadAllText(file)) : null;
		}

		// A table that was never written is empty. Items come in key order (hash, then range).
		static List<Dictionary<string, AttributeValue>> Load(string table, out string hash, out string range)
		{
			hash = range = null;
			string keys = Path.Combine(Folder(table), "keys");
			// A table never written reads as empty here, while real DynamoDB answers a query or
			// scan on a missing table with ResourceNotFoundException.
			if (!File.Exists(keys)) return new List<Dictionary<string, AttributeValue>>();
			string[] names = File.ReadAllLines(keys);
			string h = hash = names[0], r = range = names.Length > 1 ? names[1] : null;
			var items = Directory.GetFiles(Folder(table), "*.json").Select(f => JsonSerializer.Deserialize<Dictionary<string, AttributeValue>>(File.ReadAllText(f))).ToList();
			items.Sort((a, b) => KeyCompare(a, b, h, r));
			return items;
		}

		static int KeyCompare(Dictionary<string, AttributeValue> a, Dictionary<string, AttributeValue> b, string hash, string range)
		{
			int c = Compare(a.GetValueOrDefault(hash), b.GetValueOrDefault(hash)) ?? 0;
			return c != 0 || range == null ? c : Compare(a.GetValueOrDefault(range), b.GetValueOrDefault(range)) ?? 0;
		}

		internal static QueryResponse Query(QueryRequest request)
		{
			var items = Load(request.TableName, out string hash, out string range);
			if (hash != null && (request.KeyConditions == null || !request.KeyConditions.TryGetValue(hash, out Condition c) || c.ComparisonOperator != "EQ"))
				throw new AmazonServiceException("ValidationException: the query needs an EQ condition on the hash key " + hash);
			items = items.Where(i => Matches(i, request.KeyConditions)).ToList();
			if (!request.ScanIndexForward) items.Reverse();
			var page = Page(items, request.ExclusiveStartKey, request.Limit, request.ScanIndexForward, hash, range, out var last);
			return new QueryResponse { Items = page, LastEvaluatedKey = last };
		}

		// Limit counts the items read before the filter, as DynamoDB counts them.
		internal static ScanResponse Scan(ScanRequest request)
		{
			var items = Load(request.TableName, out string hash, out string range);
			var page = Page(items, null, request.Limit, true, hash, range, out _);
			return new ScanResponse { Items = page.Where(i => Matches(i, request.ScanFilter)).ToList() };
		}

		// Starts after ExclusiveStartKey (by key position), takes up to Limit items; LastEvaluatedKey when more remain.
		static List<Dictionary<string, AttributeValue>> Page(List<Dictionary<string, AttributeValue>> items, Dictionary<string, AttributeValue> start, int limit,
			bool forward, string hash, string range, out Dictionary<string, AttributeValue> last)
		{
			if (start != null && start.Count > 0)
				items = items.SkipWhile(i => forward ? KeyCompare(i, start, hash, range) <= 0 : KeyCompare(i, start, hash, range) >= 0).ToList();
			last = new Dictionary<string, AttributeValue>();
			if (limit <= 0 || items.Count <= limit) return items;
			var page = items.Take(limit).ToList();
			foreach (string key in new[] { hash, range }.Where(k => k != null)) last[key] = page[limit - 1][key];
			return page;
		}

		static bool Matches(Dictionary<string, AttributeValue> item, Dictionary<string, Condition> conditions) =>
			conditions == null || conditions.All(c => Test(item.GetValueOrDefault(c.Key), c.Value));

		static bool Test(AttributeValue actual, Condition c)
		{
			var v = c.AttributeValueList;
			switch (c.ComparisonOperator)
			{
				case "EQ": return Compare(actual, v[0]) == 0;
				case "LT": return Compare(actual, v[0]) < 0;
				case "LE": return Compare(actual, v[0]) <= 0;
				case "GT": return Compare(actual, v[0]) > 0;
				case "GE": return Compare(actual, v[0]) >= 0;
				case "BETWEEN": return Compare(actual, v[0]) >= 0 && Compare(actual, v[1]) <= 0;
				case "BEGINS_WITH": return actual?.S != null && v[0].S != null && actual.S.StartsWith(v[0].S, StringComparison.Ordinal);
				// Real DynamoDB also accepts NE, NULL, NOT_NULL, CONTAINS, NOT_CONTAINS and IN in
				// scan filters; this stub throws on them.
				default: throw new AmazonServiceException("ValidationException: the stand-in does not know the operator " + c.ComparisonOperator);
			}
		}

		// Numbers compare as numbers, strings by their characters; values of different types do not compare (null).
		static int? Compare(AttributeValue a, AttributeValue b)
		{
			if (a == null || b == null) return null;
			// Numbers are parsed as double, so values beyond about 15 significant digits may
			// compare equal here, unlike DynamoDB, which keeps up to 38 digits.
			if (a.N != null && b.N != null) return double.Parse(a.N, CultureInfo.InvariantCulture).CompareTo(double.Parse(b.N, CultureInfo.InvariantCulture));
			if (a.S != null && b.S != null) return Math.Sign(string.CompareOrdinal(a.S, b.S));
			return null;
		}
	}
}

namespace Amazon.DynamoDBv2.Model
{
	/// <summary>
	/// Only strings and numbers exist here; the real AttributeValue also has binary, boolean, null,
	/// list, map and set types.
	/// </summary>
	public class AttributeValue
	{
		public string S { get; set; }
		public string N { get; set; }
	}

	public class Condition
	{
		public string ComparisonOperator { get; set; }
		public List<AttributeValue> AttributeValueList { get; set; } = new List<AttributeValue>();
	}

	public class QueryRequest
	{
		public string TableName { get; set; }
		public Dictionary<string, Condition> KeyConditions { get; set; }
		public bool ScanIndexForward { get; set; } = true;
		public int Limit { get; set; }
		public Dictionary<string, AttributeValue> ExclusiveStartKey { get; set; }
	}

	public class QueryResponse
	{
		public List<Dictionary<string, AttributeValue>> Items { get; set; }
		public Dictionary<string, AttributeValue> LastEvaluatedKey { get; set; }
	}

	public class ScanRequest
	{
		public string TableName { get; set; }
		public Dictionary<string, Condition> ScanFilter { get; set; }
		public int Limit { get; set; }
	}

	public class ScanResponse
	{
		public List<Dictionary<string, AttributeValue>> Items { get; set; }
	}
}

namespace Amazon.DynamoDBv2.DataModel
{
	[AttributeUsage(AttributeTargets.Class)] public sealed class DynamoDBTableAttribute : Attribute { public readonly string TableName; public DynamoDBTableAttribute(string tableName) { TableName = tableName; } }
	[AttributeUsage(AttributeTargets.Property)] public class DynamoDBPropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Property)] public sealed class DynamoDBHashKeyAttribute : DynamoDBPropertyAttribute { }
	[AttributeUsage(AttributeTargets.Property)] public sealed class DynamoDBRangeKeyAttribute : DynamoDBPropertyAttribute { }

	public sealed class AmazonDynamoDBResult<T>
	{
		public T Result { get; internal set; }
		public Exception Exception { get; internal set; }
	}

	// Maps a [DynamoDBTable] class to items: its public properties are the attributes (strings S, numbers N).
	public class DynamoDBContext
	{
		/// <summary>
		/// The client is ignored: every context here works on the shared folder store.
		/// </summary>
		public DynamoDBContext(IAmazonDynamoDB client) { }

		public void SaveAsync<T>(T value, Action<AmazonDynamoDBResult<T>> callback) =>
			Run(callback, () =>
			{
				var item = new Dictionary<string, AttributeValue>();
				foreach (PropertyInfo p in Properties<T>())
					if (ToAttribute(p.GetValue(value)) is AttributeValue a) item[p.Name] = a;
				string hash = Key<T, DynamoDBHashKeyAttribute>(), range = Key<T, DynamoDBRangeKeyAttribute>();
				if (!item.ContainsKey(hash) || range != null && !item.ContainsKey(range)) throw new AmazonServiceException("ValidationException: the item has no key");
				Tables.Put(Table<T>(), hash, range, item);
				return value;
			});

		public void LoadAsync<T>(object hashKey, object rangeKey, Action<AmazonDynamoDBResult<T>> callback) =>
			Run(callback, () =>
			{
				var item = Tables.Get(Table<T>(), ToAttribute(hashKey), ToAttribute(rangeKey));
				if (item == null) return default;
				T value = Activator.CreateInstance<T>();
				foreach (PropertyInfo p in Properties<T>())
					if (item.TryGetValue(p.Name, out AttributeValue a))
						p.SetValue(value, a.S ?? Convert.ChangeType(a.N, p.PropertyType, CultureInfo.InvariantCulture));
				return value;
			});

		static void Run<T>(Action<AmazonDynamoDBResult<T>> callback, Func<T> work) =>
			Cloud.Run<object, T>(null, work, r => callback(new AmazonDynamoDBResult<T> { Result = r.Response, Exception = r.Exception }));

		static string Table<T>() => typeof(T).GetCustomAttribute<DynamoDBTableAttribute>()?.TableName
			?? throw new InvalidOperationException(typeof(T).Name + " has no [DynamoDBTable]");
		static IEnumerable<PropertyInfo> Properties<T>() => typeof(T).GetProperties().Where(p => p.CanRead && p.CanWrite);
		static string Key<T, TKey>() where TKey : Attribute => Properties<T>().FirstOrDefault(p => p.IsDefined(typeof(TKey)))?.Name;

		static AttributeValue ToAttribute(object v)
		{
			if (v == null) return null;
			if (v is string s) return new AttributeValue { S = s };
			TypeCode t = Type.GetTypeCode(v.GetType());
			// The real DynamoDBContext also converts bool, DateTime, collections and more; this
			// stub throws for anything but strings and numbers.
			if (t < TypeCode.SByte || t > TypeCode.Decimal) throw new InvalidOperationException("the stand-in keeps strings and numbers only, not " + v.GetType().Name);
			return new AttributeValue { N = Convert.ToString(v, CultureInfo.InvariantCulture) };
		}
	}
}
