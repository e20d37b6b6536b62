using UnityEngine;

public interface InputWrapperListener
{
	void IwInputDown(InputWrapperEventArgs args);
	void IwInputMove(InputWrapperEventArgs args);
	void IwInputUp(InputWrapperEventArgs args);
	void IwInputStopped(InputWrapperEventArgs args);
	int ListeningGroup { get; set; }
}
