/*
 * Runs a daily login streak: CheckNewDay compares today with the saved date, Create saves today
 * and builds one panel per entry in amounts, and CheckOwed pays that day's coins. CheckNewDay must
 * run first, because Create overwrites the saved date.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Rewards : MonoBehaviour
{
	public GameObject rewardPanel;
	public GameObject mainPanel;
	public int[] amounts;
	string str = "";
	public Text text;
	int dayReached;

	DateTime currentDate;
	DateTime oldDate;

	bool streakLost;
	bool owed;
	// Start is called before the first frame update
	void Start()
	{
		owed = CheckNewDay();

		Create();

		CheckOwed();
	}
	public void Button()
	{
		text.text = "Come back tomorrow to earn a reward.";
		Show();
	}
	void Show()
	{
		mainPanel.SetActive(true);
	}
	void CheckOwed()
	{
		// Create has already copied str into the text, so clearing it here leaves the shown
		// message unchanged.
		str = "";
		if (owed)
		{
			Show();
			PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) + amounts[dayReached]);
			SaveSystem.SavePlayer();
		}
		else
		{
			text.text = "Come back tomorrow to earn a reward.";
			mainPanel.SetActive(false);
		}
	}

	public void Create()
	{
		PlayerPrefs.SetString("Time", DateTime.Today.ToBinary().ToString());

		for (int i = 0; i < amounts.Length; i++)
		{
			GameObject tempObj = Instantiate(rewardPanel, transform);
			RewardsPanel temp = tempObj.GetComponent<RewardsPanel>();

			if (i < dayReached)
			{
				temp.status = 1;
			}
			else if (i == dayReached)
			{
				temp.status = 2;
			}
			temp.id = i;
			temp.amount = amounts[i];
		}

		if (dayReached == amounts.Length - 1)
		{
			str = "Streak complete! ";
		}
		str += "You earned x" + amounts[dayReached] + " coins!";
		text.text = str;

	}
	//returns true if a new day
	bool CheckNewDay()
	{
		currentDate = DateTime.Today;
		// With no saved date the value is 0, which decodes to DateTime.MinValue, so a first visit
		// takes the streak-lost branch and starts at day 0.
		oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("Time","0")));

		print("oldDate: " + oldDate);

		int Difference = currentDate.Subtract(oldDate).Days;
		print("Difference: "+ Difference);

		if (Difference == 0)
		{
			dayReached = PlayerPrefs.GetInt("Streak", 0);
			return false;
		}
		else if (Difference == 1)
		{
			// For example, a streak of 2 saved yesterday becomes 3, which is day 3 with four
			// amounts but wraps to 0 with three.
			PlayerPrefs.SetInt("Streak", PlayerPrefs.GetInt("Streak", 0) + 1);
			dayReached = PlayerPrefs.GetInt("Streak", 0);

			if (dayReached >= amounts.Length)
			{
				dayReached = 0;
				PlayerPrefs.SetInt("Streak", 0);
			}

			return true;
		}

		//streak lost screen
		else
		{
			str = "Streak lost :( ";
			dayReached = 0;
			PlayerPrefs.SetInt("Streak", 0);
			return true;
		}
	}
	public void Ok()
	{
		mainPanel.SetActive(false);
	}

}
