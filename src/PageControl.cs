/*
 * Page indicator dots. The hidden template Toggle is cloned or destroyed until the count matches
 * the page number, and SetCurrentPage switches one dot on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PageControl : MonoBehaviour
{
	[SerializeField]
	Toggle indicatorBase;

	List<Toggle> indicators = new List<Toggle>();

	void Awake()
	{
		indicatorBase.gameObject.SetActive(false);
	}

	public void SetNumberOfPages(int number)
	{
		if (indicators.Count < number)
		{
			for (int i = indicators.Count; i < number; i++)
			{
				Toggle newIndicator = Instantiate(indicatorBase);
				newIndicator.gameObject.SetActive(true);
				// Clones share the template's parent and scale so they sit in line with it.
				newIndicator.transform.SetParent(indicatorBase.transform.parent);
				newIndicator.transform.localScale = indicatorBase.transform.localScale;
				newIndicator.isOn = false;

				indicators.Add(newIndicator);
			}
		}
		else if (indicators.Count > number)
		{
			// Removes from the end, so 5 dots cut to 3 destroys indices 4 and 3.
			for (int i = indicators.Count - 1; i >= number; i--)
			{
				Destroy(indicators[i].gameObject);

				indicators.RemoveAt(i);
			}
		}
	}

	public void SetCurrentPage(int index)
	{
		// Indices outside the dot list are ignored.
		if ((index >= 0) && (index <= indicators.Count - 1))
		{
			indicators[index].isOn = true;
		}
	}
}
