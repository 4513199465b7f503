/*
 * Snaps a horizontal ScrollRect to one of four fixed pages. While a drag is in progress, Update
 * leaves the position alone. On release, OnEndDrag picks the next page from how far the content
 * moved, and Update then eases toward that page every frame. Each page change updates the tip,
 * effect and dot arrays together, all indexed by the same page number.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PageScrollView : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IEventSystemHandler
{
	private ScrollRect rect;

	public Text[] tipTimes;

	public GameObject[] pageVfx;

	public GameObject[] tipMsgs;

	public GameObject[] pageDots;

	public ParticleSystem switchTip;

	private int pageIndex;

	/// <summary>
	/// Normalized horizontal positions of the four pages. pageIndex indexes into this array, and
	/// OnEndDrag keeps it within 0..3.
	/// </summary>
	private float[] page = new float[]
	{
		0f,
		0.33f,
		0.66f,
		1f
	};

	/// <summary>
	/// Minimum distance, in normalized units, that a drag must move away from the current page
	/// before the page changes.
	/// </summary>
	private float slideValue = 0.1f;

	public float smooting = 4f;

	private float targethorizontal;

	private bool isDrag;

	private void Start()
	{
		this.rect = base.GetComponent<ScrollRect>();
	}

	/// <summary>
	/// Every enable starts back on the first page and jumps there directly instead of easing.
	/// </summary>
	private void OnEnable()
	{
		this.rect = base.GetComponent<ScrollRect>();
		this.pageIndex = 0;
		this.targethorizontal = this.page[this.pageIndex];
		this.rect.horizontalNormalizedPosition = this.page[this.pageIndex];
		this.SetThePageNum(this.pageIndex);
		StatisticsAnalytics.CustomEvent("Notice_Activity_Scroll_Item1");
		for (int i = 0; i < this.tipTimes.Length; i++)
		{
			this.tipTimes[i].text = string.Concat(new string[]
			{
				Global.FESTIVAL_EVENT_STARTTIME.ToShortDateString(),
				"-",
				Global.FESTIVAL_EVENT_ENDTIME.ToShortDateString()
			});
		}
	}

	private void Update()
	{
		if (!this.isDrag)
		{
			// Each frame closes a fraction deltaTime*smooting of the remaining gap, so the motion
			// slows as it nears the target. At 60 fps with 4 it closes about 7% per frame.
			this.rect.horizontalNormalizedPosition = Mathf.Lerp(this.rect.horizontalNormalizedPosition, this.targethorizontal, Time.deltaTime * this.smooting);
		}
	}

	private void ShowThePageTip(int page)
	{
		for (int i = 0; i < this.tipMsgs.Length; i++)
		{
			if (i == page)
			{
				// If this page's tip is already visible, the method returns before the switch
				// effect plays.
				if (this.tipMsgs[i].activeSelf)
				{
					return;
				}
				this.tipMsgs[i].SetActive(true);
				StatisticsAnalytics.CustomEvent("Notice_Activity_Scroll_Item" + (i + 1));
			}
			else
			{
				this.tipMsgs[i].SetActive(false);
			}
		}
		this.switchTip.gameObject.SetActive(true);
		this.switchTip.Play();
	}

	private void ShowEffects(int page)
	{
		for (int i = 0; i < this.pageVfx.Length; i++)
		{
			if (this.pageVfx[i] != null)
			{
				this.pageVfx[i].SetActive(i == page);
			}
		}
	}

	private void SetThePageNum(int page)
	{
		for (int i = 0; i < this.pageDots.Length; i++)
		{
			if (i == page)
			{
				this.pageDots[i].GetComponent<Image>().color = new Color(1f, 1f, 1f);
			}
			else
			{
				this.pageDots[i].GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f);
			}
		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		this.isDrag = true;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		this.isDrag = false;
		float horizontalNormalizedPosition = this.rect.horizontalNormalizedPosition;
		// Example: on page 1 (0.33), a release at 0.45 gives a gap of -0.12. That is past 0.1 and
		// negative, so pageIndex becomes 2. A release at 0.40 stays on page 1. A single drag moves
		// at most one page.
		if (Mathf.Abs(this.page[this.pageIndex] - horizontalNormalizedPosition) >= this.slideValue)
		{
			if (this.page[this.pageIndex] - horizontalNormalizedPosition > 0f)
			{
				if (this.pageIndex > 0)
				{
					this.pageIndex--;
				}
				else
				{
					this.pageIndex = 0;
				}
			}
			else if (this.pageIndex < 3)
			{
				this.pageIndex++;
			}
			else
			{
				this.pageIndex = 3;
			}
		}
		this.targethorizontal = this.page[this.pageIndex];
		this.ShowThePageTip(this.pageIndex);
		this.ShowEffects(this.pageIndex);
		this.SetThePageNum(this.pageIndex);
	}
}
