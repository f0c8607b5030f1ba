/*
 * Holds static lists of ReplayItem keyed by int. reset clears dic, leaves dicForHot as it is, and
 * gives AWSManager an empty lastKeyEvaluated map.
 */
using System.Collections.Generic;

public class ReplayCloudSession
{
	public static Dictionary<int, List<ReplayItem>> dic  = new Dictionary<int, List<ReplayItem>>();
	public static Dictionary<int, List<ReplayItem>> dicForHot  = new Dictionary<int, List<ReplayItem>>();

	public static void reset()
	{
		dic = new Dictionary<int, List<ReplayItem>> ();
		AWSManager.instance.lastKeyEvaluated = new Dictionary<string, Amazon.DynamoDBv2.Model.AttributeValue>();
	}
}
