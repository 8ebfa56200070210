using UnityEngine;

/// <summary>
/// One boost of UiAbilityPanel's list. State 0 is a free choice, 1 the boost already in the slot
/// being edited, 2 a boost used in another slot; StateMarks[state] is the child shown for it.
/// </summary>
public class AbilityItem : MonoBehaviour
{
	public GameObject[] StateMarks = new GameObject[0];

	public void Show()
	{
		this.gameObject.SetActive(true);
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	public void ShowState(int state)
	{
		for (int i = 0; i < StateMarks.Length; i++)
		{
			StateMarks[i].SetActive(i == state);
		}
	}
}
