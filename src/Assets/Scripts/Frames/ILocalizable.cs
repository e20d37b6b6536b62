using UnityEngine;

public interface ILocalizable
{
	/// <summary>
	/// Localization calls this on every registered object after each language change.
	/// </summary>
	void UpdateText();
}
