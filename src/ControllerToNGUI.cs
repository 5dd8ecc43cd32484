using UnityEngine;

/// <summary>
/// Holds the UI input mapping. Update has an empty body, so it currently does nothing.
/// </summary>
public class ControllerToNGUI : MonoBehaviour 
{
	private UIButton[] buttons;

	InputProbe inputProbe;
	KeyCode select, back, pause, reset;
	public bool canReceive = true;

	void Start ()
	{
		inputProbe = GameObject.FindGameObjectWithTag("GlobalScripts").GetComponent<InputProbe>();
	}

	void Update ()
	{
		if(!inputProbe.isListening) //when controls are changing
		{
		}
	}
	
	/// <summary>
	/// The order of the values is meant to match the buttons array.
	/// </summary>
	public enum InputNames // num corresponds to index of buttons[]
	{
		select,
		back,
		pause,
		reset
	}
}
