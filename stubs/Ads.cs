// Stand-in for the ad network: the ad prints its placement and ends Finished on the next frame.
namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions { public System.Action<ShowResult> resultCallback; }

	public class Advertisement : MonoBehaviour
	{
		ShowOptions options;

		public static void Show(string placement, ShowOptions options)
		{
			Debug.Log("ad " + placement);
			var ad = new GameObject("ad");
			ad.AddComponent<Advertisement>().options = options;
			ad.SetActive(true);
		}

		void Update()
		{
			Destroy(gameObject);
			options.resultCallback(ShowResult.Finished);
		}
	}
}
