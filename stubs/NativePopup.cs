// Stand-in for the native popup plug-in: the dialog stays shown until the start answers one of
// its buttons: yes reports RATED, no DECLINED and later REMIND.
public enum MNDialogResult { RATED, REMIND, DECLINED }

public class MobileNativeRateUs
{
	/// <summary>The dialog on screen, if any.</summary>
	public static MobileNativeRateUs shown;
	public string title, message, yes, no, later;
	public event System.Action<MNDialogResult> OnComplete;

	public MobileNativeRateUs(string title, string message)
	{
		this.title = title;
		this.message = message;
	}

	public void Start()
	{
		shown = this;
	}

	public void Answer(MNDialogResult result)
	{
		shown = null;
		OnComplete?.Invoke(result);
	}
}
