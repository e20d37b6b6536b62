using UnityEngine;

public interface SceneSub
{
	event EventAction<string> Exit;
	event EventWithoutParams Loaded;
	event EventAction<string> Exception;
	bool Unloading { get; }
}
