/*
 * Keeps one object alive across scenes that stores replays. Replay bytes go to an S3 bucket, and
 * their metadata goes to a DynamoDB table mapped by ReplayItem. Cognito identity-pool credentials
 * and both clients are created lazily on first use. Start waits one frame, attaches the AWS Unity
 * initializer, selects the UnityWebRequest HTTP client and only then sets _client, so the query,
 * scan and Context calls need Start to have run. An upload posts the bytes first and writes the
 * row only if that succeeds. The replay list is read in pages of 10 using a saved cursor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2.Model;
using Amazon.CognitoIdentity;
using Amazon.Runtime;
using Amazon;
using Amazon.S3;
using Amazon.S3.Model;

public class AWSManager : MonoBehaviour
{

    public static AWSManager instance;

    private string IdentityPoolId = "YOUR_COGNITO_IDENTITY_POOL_ID";
    private string CognitoPoolRegion = RegionEndpoint.USEast1.SystemName;
    private string DynamoRegion = RegionEndpoint.USEast1.SystemName;
    private string S3Region = RegionEndpoint.USEast1.SystemName;

    private string TableName = "ts3_replays";
    private string S3BucketName = "ts3data";
    /// <summary>
    /// Source of the curated replay list read by getGoodReplaysFromXML.
    /// </summary>
    public static string xmlURL = "https://s3.us-east-1.amazonaws.com/ts3data/good_replays.xml";

    /// <summary>
    /// Every row uses this value as its hash key, so all replays share one partition and are told
    /// apart by the range key id.
    /// </summary>
    private string mainKeyValue = "ts3";
    System.DateTime _initDate = System.DateTime.Parse("1970-1-1");

    private RegionEndpoint _S3Region
    {
        get { return RegionEndpoint.GetBySystemName(S3Region); }
    }

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        print("AWAKE");
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    IEnumerator Start()
    {
        yield return null;

        UnityInitializer.AttachToGameObject(this.gameObject);
        AWSConfigs.HttpClient = AWSConfigs.HttpClientOption.UnityWebRequest;

        print("START");
        _client = DBClient;
    }

    private RegionEndpoint _CognitoPoolRegion
    {
        get { return RegionEndpoint.GetBySystemName(CognitoPoolRegion); }
    }

    private RegionEndpoint _DynamoRegion
    {
        get { return RegionEndpoint.GetBySystemName(DynamoRegion); }
    }

    private AWSCredentials _credentials;
    private AWSCredentials Credentials
    {
        get
        {
            if (_credentials == null)
                _credentials = new CognitoAWSCredentials(IdentityPoolId,_CognitoPoolRegion);
            return _credentials;
        }
    }
    /// <summary>
    /// Static, so the DynamoDB client is shared by every instance, while the S3 client and context
    /// belong to the instance.
    /// </summary>
    static IAmazonDynamoDB _ddbClient;
    protected IAmazonDynamoDB DBClient
    {
        get
        {
            if (_ddbClient == null)
            {
                _ddbClient = new AmazonDynamoDBClient(Credentials, _DynamoRegion);
            }
            return _ddbClient;
        }
    }

    DynamoDBContext _context;
    /// <summary>
    /// Built on _client, which is set in Start; it must not be read before then.
    /// </summary>
    DynamoDBContext Context
    {
        get
        {
            if (_context == null)
                _context = new DynamoDBContext(_client);
            return _context;
        }
    }

    IAmazonS3 _s3Client;
    IAmazonS3 S3Client
    {
        get
        {
            if (_s3Client == null)
            {
                _s3Client = new AmazonS3Client(Credentials, _S3Region);
            }
            return _s3Client;
        }
    }

    /// <summary>
    /// Paging cursor. getReplays sends it as ExclusiveStartKey and replaces it with the response's
    /// LastEvaluatedKey, so each call returns the next 10 rows. Assign a new empty dictionary to
    /// start again from the top.
    /// </summary>
    public Dictionary<string, AttributeValue> lastKeyEvaluated = new Dictionary<string, AttributeValue>();

    IAmazonDynamoDB _client;
    
    public void PostObjectWithServerTime(string deviceID, string title, string owner, string ownerIcon, byte[] data, System.Action<bool> callBack)
    {
        PostObject(deviceID, title, owner, ownerIcon, data, callBack, GMTTimer.instance.nowServerTime);
    }

    public void PostObject(string deviceID,string title,string owner,string ownerIcon,byte[] data,System.Action<bool> callBack,System.DateTime dt)
    {
        
        MemoryStream ms = new MemoryStream(data);
        double nowSec = getNowSeconds(dt);

        // Whole seconds, then '|', then the device ID. The same string becomes the S3 key and, via
        // saveToDB, both the row id and its url, which downloadReplay later uses as the S3 key.
        string fileID = nowSec+"|"+deviceID;

        PostObjectRequest request = new PostObjectRequest()
        {
            Bucket = S3BucketName,
            Key = fileID,
            InputStream = ms,
            Region = _S3Region,
            CannedACL = S3CannedACL.PublicReadWrite

        };
        S3Client.PostObjectAsync(request, (responseObj) =>
           {
               if (responseObj.Exception == null)
               {
                   print(string.Format("\nobject {0} posted to bucket {1}  path:{2}", responseObj.Request.Key, responseObj.Request.Bucket,responseObj.Request.Path));
                   // The DynamoDB row is written only after the S3 post succeeds, and callBack
                   // reports the final outcome: true only when both steps succeed.
                   saveToDB(responseObj.Request.Key,title, owner,ownerIcon, nowSec, fileID, 0,callBack);
               }
               else
               {
                   print(responseObj.Exception);
                   callBack.Invoke(false);
                   callBack = null;
               }
           });
    }

    //test
    public void listObjects()
    {
        ListObjectsRequest request = new ListObjectsRequest()
        {
            BucketName = S3BucketName
        };

        S3Client.ListObjectsAsync(request, (responseObject) =>
        {
            if (responseObject.Exception == null)
            {
                print("Got Response \nPrinting now \n");
                responseObject.Response.S3Objects.ForEach((o) =>
                {
                    print(string.Format("{0}\n", o.Key));
                });
            }
            else
            {
                print("Got Exception \n");
            }
        });
    }

    /// <summary>
    /// Builds a ReplayItem with the shared hash key and saves it. On success it calls
    /// callBack(true), then adds the current ReplayManager.replayName, not the id, to the
    /// uploaded-replays record.
    /// </summary>
    void saveToDB(string id,string title,string owner,string ownerIcon, double time, string url, int like, System.Action<bool> callBack)
    {
        ReplayItem obj = new ReplayItem();
        obj.id = id;
        obj.title = title;
        obj.like = like;
        obj.owner = owner;
        obj.ownerIcon = ownerIcon;
        obj.url = url;
        obj.time = time;
        obj.mainKey = mainKeyValue;

        Context.SaveAsync<ReplayItem>(obj, (result) =>
        {
            print(result.Exception);
            if (result.Exception == null)
            {
                callBack.Invoke(true);
                CookieForReplay.addUploadReplay(ReplayManager.replayName);
            }
            else {

                callBack.Invoke(false);
            }
            callBack = null;
        });
    }

   

    public void getReplays(System.Action<List<ReplayItem>> callBack)
    {
        List<ReplayItem> res = new List<ReplayItem>();

        // Query on the single partition with ScanIndexForward false, so rows come in descending
        // range-key (id) order, 10 at a time.
        _client.QueryAsync(new QueryRequest()
        {
            Limit = 10,
            TableName = TableName,
            ExclusiveStartKey = lastKeyEvaluated,
            KeyConditions = new Dictionary<string, Condition>() 
            { 
                {
                    "mainKey",
                    new Condition()
                    {
                        ComparisonOperator ="EQ",
                        AttributeValueList = new List<AttributeValue>()
                        {
                            new AttributeValue()
                            {
                                S = mainKeyValue
                            }
                        }
                    }
                }
            },
            ScanIndexForward = false
        }, (result) =>
        {
            if (result.Exception != null)
            {
                print(result.Exception);
                // On error the cursor is left unchanged, so a retry asks for the same page.
                callBack.Invoke(null);
                callBack = null;
                return;
            }
            else
            {
                foreach (var item in result.Response.Items)
                {
                    // Rows lacking id, url or mainKey convert to null and are skipped, so a page
                    // may hold fewer than 10 items.
                    ReplayItem r = AttributeValueToReplayItem(item);
                    if (r != null)
                        res.Add(r);
                }
                lastKeyEvaluated = result.Response.LastEvaluatedKey;
                callBack.Invoke(res);
                callBack = null;
            }
        });
    }

    public void like(string replayName)
    {
        // Read-modify-write. It loads the row by shared hash key and replay id, adds one to like,
        // and saves the whole item back. No callback is given; the outcome is only printed.
        Context.LoadAsync<ReplayItem>(mainKeyValue, replayName, (result) =>
        {
            if (result.Exception == null)
            {
                ReplayItem r = result.Result;
                r.like++;

                Context.SaveAsync<ReplayItem>(r, (res) =>
                {
                    if (res.Exception != null)
                    {
                        print(res.Exception);
                    }
                    else
                    {
                        print("like success " + replayName);
                    }
                });
            }
            else
            {
                print(result.Exception);
            }
        });

    }

    public void getGoodReplays(int minLike, int maxCount,System.Action<List<ReplayItem>> callBack)
    {
        List<ReplayItem> res = new List<ReplayItem>();
        // Scans the table for rows with like ≥ minLike. Limit caps the items read in this single
        // scan request, and no further pages are requested.
        _client.ScanAsync(new ScanRequest()
        {
            Limit = 9999,
            TableName = TableName,
            ScanFilter = new Dictionary<string, Condition>() 
            { 
                {
                    "like",
                    new Condition()
                    {
                        ComparisonOperator ="GE",
                        AttributeValueList = new List<AttributeValue>()
                        {
                            new AttributeValue()
                            {
                                N = minLike.ToString()
                            }
                        }
                    }
                }
            }
        }, (result) =>
        {
            if (result.Exception != null)
            {
                print(result.Exception);
                callBack.Invoke(null);
                return;
            }
            else
            {
                foreach (var item in result.Response.Items)
                {
                    ReplayItem r = AttributeValueToReplayItem(item);

                    if (r != null)
                        res.Add(r);
                }

                // Days since the epoch, from the timer's local seconds. Each item's time is
                // divided into days the same way below.
                int nowDay = (int)(GMTTimer.instance.nowLocalSeconds / 86400);

                // Ranks by like plus a recency bonus. The newer item of a pair gains 2 per day of
                // difference, the older loses 2, and any item within 3 days of today gains 200.
                // Example: nowDay 101, p1 (10 likes, day 100) and p2 (30 likes, day 95): dayOffset
                // 5 gives t1 = 20 and t2 = 20; p1 gets +200, so p1 sorts first.
                res.Sort(
                    (ReplayItem p1, ReplayItem p2) =>
                    {
                        int t1 = p1.like;
                        int t2 = p2.like;
                        int p1day = (int)(p1.time / 86400);
                        int p2day = (int)(p2.time / 86400);

                        int dayOffset = p1day - p2day;

                        t1 += (dayOffset * 2);
                        t2 -= (dayOffset * 2);

                        if (Mathf.Abs(nowDay - p1day) <= 3)
                            t1 += 200;
                        if (Mathf.Abs(nowDay - p2day) <= 3)
                            t2 += 200;

                        if (t1 > t2)
                            return -1;
                        else if (t1 < t2) return 1;
                        else
                            return 0;
                    });

                // Keeps at most maxCount items from the front; GetRange with count 0 returns an
                // empty list.
                res = res.GetRange(0, Mathf.Min(res.Count, maxCount));
                callBack.Invoke(res);
            }
        });
    }

    public void getGoodReplaysFromXML(System.Action<List<ReplayItem>> callBack){
        StartCoroutine(getXMLByWWW(callBack));
    }

    IEnumerator getXMLByWWW(System.Action<List<ReplayItem>> callBack)
    {
        // A random query value makes each request URL differ, so a cached copy of the list is not
        // reused.
        string url = xmlURL + "?ran=" + Random.Range(1, 9999999);
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            callBack.Invoke(GoodReplaysConfProxy.instance.getReplayByXML(www.text));
        }
        else
        {
            print(www.error);
            callBack.Invoke(null);
        }
        
    }

    /// <summary>
    /// Fields missing from the row keep their defaults. time is parsed with the invariant culture;
    /// like uses the current culture.
    /// </summary>
    ReplayItem AttributeValueToReplayItem(Dictionary<string, AttributeValue> item)
    {
        ReplayItem r = new ReplayItem();

        if (item.ContainsKey("id")) r.id = item["id"].S;
        if (item.ContainsKey("owner")) r.owner = item["owner"].S;
        if (item.ContainsKey("ownerIcon")) r.ownerIcon = item["ownerIcon"].S;
        if (item.ContainsKey("title")) r.title = item["title"].S;
        if (item.ContainsKey("url")) r.url = item["url"].S;
        if (item.ContainsKey("time")) r.time = double.Parse(item["time"].N, System.Globalization.CultureInfo.InvariantCulture);
        if (item.ContainsKey("like")) r.like = int.Parse(item["like"].N);
        if (item.ContainsKey("mainKey")) r.mainKey = item["mainKey"].S;
        // Rows without an id, url or hash key cannot be located or downloaded, so the caller
        // receives null and drops them.
        if (string.IsNullOrEmpty(r.id)||string.IsNullOrEmpty(r.url)||string.IsNullOrEmpty(r.mainKey))
        {
            r = null;
        }

        return r;
    }

    /// <summary>
    /// 下载
    /// </summary>
    public void downloadReplay(string url, System.Action<byte[]> callBack)
    {

        // Here url is the S3 object key, the fileID stored at upload. callBack receives null on an
        // error or an empty stream, otherwise the full body copied into memory.
        S3Client.GetObjectAsync(S3BucketName, url, (responseObj) =>
        {
            if (responseObj.Exception != null)
            {
                callBack.Invoke(null);
            }
            else
            {
                GetObjectResponse res = responseObj.Response;
                if (res.ResponseStream != null)
                {
                    Stream stream = res.ResponseStream;
                    MemoryStream reads = new MemoryStream();

                    stream.CopyTo(reads);

                    callBack.Invoke(reads.ToArray());
                }
                else
                {
                    callBack.Invoke(null);
                }
            }
            callBack = null;
        });
    }

    /// <summary>
    /// Truncates to whole seconds by cutting the decimal text at '.'. For example, 12345.678
    /// becomes "12345" and returns 12345.
    /// </summary>
    double getNowSeconds(System.DateTime now)
    {
        System.TimeSpan ts = now - _initDate;
        double r = ts.TotalSeconds;
        string s = r.ToString();
        if (s.IndexOf(".") != -1)
        {
            s = s.Split('.')[0];
        }
        return System.Double.Parse(s);
    }


}

/// <summary>
/// DynamoDB object-persistence mapping for a replay row: mainKey is the hash key and id the range
/// key, with both set by saveToDB.
/// </summary>
[DynamoDBTable("ts3_replays")]
public class ReplayItem {
    
    [DynamoDBHashKey]
    public string mainKey { get; set; }

    [DynamoDBRangeKey]
    public string id { get; set; }

    [DynamoDBProperty]
    public string title { get; set; }

    [DynamoDBProperty]
    public string url { get; set; }

    [DynamoDBProperty]
    public string owner { get; set; }

    [DynamoDBProperty]
    public string ownerIcon { get; set; }

    [DynamoDBProperty]
    public double time { get; set; }

    [DynamoDBProperty]
    public int like { get; set; }

}
