/*
 * Builds a row of month labels by cloning the first child Text, once for each abbreviated month
 * name of the current culture, and turns the label for TurnController's current month white. The
 * template itself is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class Months : MonoBehaviour
{
	private Text month;

	void Awake()
	{
		month = GetComponentInChildren<Text>();
		
		month.gameObject.SetActive(false);
		
		string[] monthNames = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames;
		
		// Months are counted from 1, so a turnMonth of 3 whitens the third name. The .NET array
		// has 13 entries, and the last one gets a clone too.
		int i = 1;
		
		int current = IxvoZo.InstantiatedSingleton<TurnController>.Instance.turnMonth;
		
		foreach(string month_ in monthNames)
		{
			Text t_ = Instantiate(month) as Text;
			t_.transform.SetParent(month.transform.parent, false);
			
			t_.text = month_;

			if (current == i) t_.color = Color.white;
			
			t_.gameObject.SetActive(true);

			i++;
		}		
	}
}
