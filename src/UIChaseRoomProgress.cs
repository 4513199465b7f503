/*
 * Shows the character's horizontal speed as a chase score: a bar capped at 50, a whole-number
 * label, a yellow-to-red bar colour and up to three lit gold icons. It refreshes every frame,
 * hides itself once the character is dead, and freezes after StopSetProgress until it is enabled
 * again. GetRewardPointTier reads the bar's last value.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChaseRoomProgress : MonoBehaviour
{
	public const int TIER_1_REWARD_POINT = 12;
	public const int TIER_2_REWARD_POINT = 18;
	public const int TIER_3_REWARD_POINT = 30;
	
	public GameObject[] listGoldIcons;
	
	public ProgressBar progress;
	public Text txtSpeed;
	public Image progressBar;
	
	private bool isStopUpdate = false;
	
	private CharacterBase kCharacter;
	
	private float currentPoint;
	
	private int barDisplayMaxPoint = 50;
	
	// Use this for initialization
	void OnEnable ()
	{
		if (kCharacter == null)
		{
			kCharacter = Helper.GetGameController().GetCharacter();
		}
		
		isStopUpdate = false;
	}
	
	public void StopSetProgress()
	{
		isStopUpdate = true;
	}
	
	public void SetProgress()
	{
		currentPoint = kCharacter.GetComponent<Rigidbody2D>().velocity.x;

		// The dead check comes before the stop flag, so a frozen display still hides on death.
		if (kCharacter.IsDead())
		{
			gameObject.SetActive(false);
			
			return;
		}
		
		if (isStopUpdate)
		{
			return;
		}

		float displayValue = currentPoint;
		if (currentPoint > barDisplayMaxPoint)
			displayValue = barDisplayMaxPoint;
		
		progress.value = (float)displayValue;
		progress.maxValue = barDisplayMaxPoint;
		
		SetGoldIcon(currentPoint);
		
		txtSpeed.text = "" + (int)currentPoint;
		
		// Example: speed 25 gives a bar of 25 out of 50, a colour halfway from yellow to red, and
		// two gold icons.
		progressBar.color = Color.Lerp(Color.yellow, Color.red, (float)(displayValue / barDisplayMaxPoint));
	}
	
	void Update ()
	{
		SetProgress();
	}
	
	void SetGoldIcon(float progress)
	{
		int totalGoldIcon = 0;
		
		for (int i = 0; i < listGoldIcons.Length; i++)
		{
			// Every icon is dimmed first, so only the current count stays lit.
			listGoldIcons[i].GetComponent<Image>().color = new Color(0.2f, 0.2f, 0.2f, 1f);
		}
		
		// These thresholds repeat the TIER constants; at 30 or more, listGoldIcons needs at least
		// three entries.
		if (progress >= 30)
		{
			totalGoldIcon = 3;
		}
		else if (progress >= 18)
		{
			totalGoldIcon = 2;
		}
		else if (progress >= 12)
		{
			totalGoldIcon = 1;
		}
		
		for (int i = 0; i < totalGoldIcon; i++)
		{
			listGoldIcons[i].GetComponent<Image>().color = new Color(1, 1, 1, 1);
		}
	}
	
	public int GetRewardPointTier()
	{
		// Tier 1 is the floor, returned even for a zero or negative speed.
		if (progress.value >= TIER_3_REWARD_POINT)
		{
			return 3;
		}
		else if (progress.value >= TIER_2_REWARD_POINT)
		{
			return 2;
		}
		else
		{
			return 1;
		}
	}
}
