using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TowerTests : GameTest
{
	static HelixBall Ball { get { return HelixBall.Instance; } }
	static List<HelixBlock> Blocks { get { return BlockGenerator.Instance.blocks; } }
	static float BallY { get { return Ball.transform.position.y; } }
	static float Rotation { get { return HelixGame.Instance.rotateObject.localRotation.eulerAngles.y; } }
	static string Score { get { return HelixGame.Instance.scoreLabel.text; } }
	static bool GameOverShown { get { return Find("UI/GameOver").activeSelf; } }

	static float Achievement(string type) { return PlayerPrefs.GetFloat("achieve_level_" + type); }

	static bool IsDeath(HelixPart part) { return part != null && part.isDeath; }

	static void Turn(HelixBlock block, Func<HelixPart, bool> want)
	{
		for (int i = 0; i < 360 && !want(Ball.GetPartUnderBall(block)); i++)
			HelixGame.Instance.rotateObject.Rotate(Vector3.up, 1f);
		Assert.True(want(Ball.GetPartUnderBall(block)));
	}

	static void RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++) Engine.Step(Frame);
		Assert.True(done());
	}

	static void Pass(HelixBlock block)
	{
		Turn(block, p => p == null);
		RunUntil(() => block.isThrow);
	}

	static void Lose()
	{
		var block = Blocks.First(b => b.partsInBlock.Any(p => p.isDeath));
		foreach (var b in Blocks.TakeWhile(b => b != block)) Pass(b);
		Turn(block, IsDeath);
		RunUntil(() => GameOverShown);
	}

	static void Drag(bool button, float dx)
	{
		Input.Set(button, dx);
		Engine.Step(Frame);
	}

	// Rings of 72 units without overlaps, each gap at least an empty part wide; the first ring has no death, the last is whole.
	[Fact]
	public void LevelIsRingsWithGapsAboveAWholeLastRing()
	{
		Assert.Equal(6, Blocks.Count);
		for (int i = 0; i < Blocks.Count; i++)
		{
			var covered = new bool[72];
			int count = 0;
			foreach (var part in Blocks[i].partsInBlock)
			{
				int offset = Mathf.RoundToInt(part.transform.localRotation.eulerAngles.y / 5f);
				int length = part.GetComponent<MeshFilter>().mesh.vertices.Length / 18;
				for (int u = offset; u < offset + length; u++, count++)
				{
					Assert.False(covered[u % 72]);
					covered[u % 72] = true;
				}
			}
			bool last = i == Blocks.Count - 1;
			Assert.Equal(last, count == 72);
			Assert.Equal(last, Blocks[i].isLast);
			Assert.Equal(-3f * i, Blocks[i].transform.position.y);
			for (int u = 0; u < 72; u++)
				if (covered[u] && !covered[(u + 1) % 72])
					Assert.All(Enumerable.Range(u + 1, 8), g => Assert.False(covered[g % 72]));
		}
		Assert.DoesNotContain(Blocks[0].partsInBlock, p => p.isDeath);
		Assert.Contains(Blocks.SelectMany(b => b.partsInBlock), p => p.isDeath);
	}

	// A basic part bounces; a gap throws its block for a point; after blocksToBreak gaps the next block breaks for two.
	[Fact]
	public void GapsScoreAndAStreakBreaksTheNextBlock()
	{
		Turn(Blocks[0], p => p != null);
		Run(0.5f);
		Assert.True(BallY > 0.5f);
		Assert.False(Blocks[0].isThrow);
		Assert.Equal("0", Score);

		Pass(Blocks[0]);
		var rewards = Find("UI/Rewards").transform;
		Assert.Equal("1", Score);
		Assert.Equal(1f, Achievement("DestroyFloor"));
		Assert.Equal("+1", rewards.GetChild(0).GetComponent<UILabel>().text);
		Assert.False(Blocks[0].throwEffect.gameObject.activeSelf);

		Pass(Blocks[1]);
		Pass(Blocks[2]);
		Turn(Blocks[3], IsDeath);
		RunUntil(() => Blocks[3].isThrow);
		var label = rewards.GetChild(rewards.childCount - 1).GetComponent<UILabel>();
		Assert.Equal("5", Score);
		Assert.Equal(4f, Achievement("DestroyFloor"));
		Assert.Equal("+2", label.text);
		Assert.Equal(HelixGame.Instance.immortalRewardColor, label.color);
		Assert.True(Blocks[3].throwEffect.gameObject.activeSelf);
		Run(0.2f);
		Assert.True(BallY > Blocks[3].transform.position.y + 0.5f);
		Assert.False(GameOverShown);
		Assert.False(Blocks[4].isThrow);
	}

	// A death part stops play; the video second chance turns every death part basic once, then is gone.
	[Fact]
	public void DeathEndsTheGameAndASecondChanceGoesOnOnce()
	{
		Lose();
		float y = BallY, rotation = Rotation;
		Assert.True(Find("UI/GameOver/SecondChance").activeSelf);
		Drag(true, 2f);
		Run(0.5f);
		Assert.Equal(y, BallY);
		Assert.Equal(rotation, Rotation);

		Click("UI/GameOver/SecondChance");
		Assert.False(GameOverShown);
		Assert.DoesNotContain(Blocks.SelectMany(b => b.partsInBlock), p => p.isDeath);
		Assert.Equal(1f, Achievement("SecondChance"));
		Run(0.2f);
		Assert.True(BallY > y);

		Call("Tower/Game", "Restart");
		Lose();
		Assert.False(Find("UI/GameOver/SecondChance").activeSelf);
	}

	// A used second chance is not offered again within its wait, even after a restart, and is once the wait has passed.
	[Fact]
	public void SecondChanceWaitsItsTimeAcrossARestart()
	{
		Lose();
		Click("UI/GameOver/SecondChance");
		SceneManager.LoadScene("Game");
		Engine.Step(Frame);
		Engine.Step(Frame);
		Lose();
		Assert.False(Find("UI/GameOver/SecondChance").activeSelf);

		PlayerPrefs.SetString("timebaseditem_2_last_time", DateTime.Now.AddSeconds(-601).ToBinary().ToString());
		Call("Tower/Game", "Restart");
		Lose();
		Assert.True(Find("UI/GameOver/SecondChance").activeSelf);
	}

	// Restart rebuilds the same level from a score of 0 with the ball on top.
	[Fact]
	public void RestartReplaysTheLevelFromZero()
	{
		Lose();
		Assert.NotEqual("0", Score);
		Call("Tower/Game", "Restart");
		Assert.False(GameOverShown);
		Assert.Equal("0", Score);
		Assert.Equal("1", HelixGame.Instance.levelLabel.text);
		Assert.Equal(6, Blocks.Count);
		Assert.Equal(2f, BallY);
		Run(0.2f);
		Assert.True(BallY < 2f);
	}

	// Reaching the last ring saves the next level and builds it, one block taller, with ball and camera on top.
	[Fact]
	public void LandingOnTheLastBlockStartsTheNextLevel()
	{
		var camera = Find("Tower/Camera").transform;
		foreach (var block in Blocks.Where(b => !b.isLast).ToList())
			if (!block.isThrow) Pass(block);
		Assert.InRange(camera.position.y - BallY, 3f, 3.5f);
		RunUntil(() => PlayerPrefs.GetInt("helix_level") == 2);
		Assert.Equal("2", HelixGame.Instance.levelLabel.text);
		Assert.Equal(2f, Achievement("HelixLevelReached"));
		Assert.Equal(7, Blocks.Count);
		Assert.Equal(2f, BallY);
		Assert.Equal(4f, camera.position.y);
	}

	// Only an unlocked ball is shown; each distinct ball played counts, and the choice survives a reload.
	[Fact]
	public void SelectingABallShowsItAndCountsPlayedBalls()
	{
		Find("UI/Shop").SetActive(true);
		Click("UI/Shop/Ball4");
		Assert.True(Find("Tower/Ball/Sphere").activeSelf);
		Call("UI/Shop/Ball2", "ShowLockDialog");
		Call("Managers/RewardedVideo", "SimpleLockDialogYes");
		Click("UI/Shop/Ball2");
		Assert.True(Find("Tower/Ball/Cat").activeSelf);
		Assert.False(Find("Tower/Ball/Sphere").activeSelf);
		Assert.Equal(2f, Achievement("PlayAllCats"));
		Click("UI/Shop/Ball1");
		Click("UI/Shop/Ball2");
		Assert.Equal(2f, Achievement("PlayAllCats"));

		SceneManager.LoadScene("Game");
		Engine.Step(Frame);
		Engine.Step(Frame);
		Assert.True(Find("Tower/Ball/Cat").activeSelf);
	}

	// Dragging turns the tower only with the button held and no achievements or bonus panel open, which also pause the ball.
	[Fact]
	public void DraggingTurnsTheTowerOnlyWhileNoPanelIsOpen()
	{
		Drag(false, 2f);
		Assert.Equal(0f, Rotation);
		Drag(true, 2f);
		Assert.Equal(350f, Rotation);

		Call("Managers/Achievements", "OpenAchievementsWindow");
		float y = BallY;
		Drag(true, 2f);
		Assert.Equal(350f, Rotation);
		Assert.Equal(y, BallY);
		Call("Managers/Achievements", "CloseAchievementsWindow");

		Click("UI/BonusButton");
		Drag(true, -2f);
		Assert.Equal(350f, Rotation);
		Click("UI/Bonus/Close");
		Drag(true, -2f);
		Assert.Equal(0f, Rotation);
		Assert.True(BallY < y);
	}
}
