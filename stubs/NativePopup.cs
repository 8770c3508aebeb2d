// Stand-in for the native popup plug-in: the dialog stays shown until the start answers one of
// its buttons: yes reports RATED, no DECLINED and later REMIND. A newer dialog covers an older one.
public enum MNDialogResult { RATED, REMIND, DECLINED }

public class MobileNativeRateUs
{
	/// <summary>The dialog on screen, if any.</summary>
	public static MobileNativeRateUs shown;
	public string title, message, yes, no, later;
	MobileNativeRateUs under;
	public event System.Action<MNDialogResult> OnComplete;

	public MobileNativeRateUs(string title, string message)
	{
		this.title = title;
		this.message = message;
	}

	public void Start()
	{
		under = shown;
		shown = this;
	}

	public void Answer(MNDialogResult result)
	{
		shown = under;
		OnComplete?.Invoke(result);
	}
}
