/*
 * Holds the banner sprites that StartEndMessage chooses from, editable as a nested inspector group
 * and exposed through read-write properties. The 8Bit variants are used when StartEndMessage's
 * eightBit flag is set. TimeUp, NextGame and ChallengeComplete have no 8Bit counterpart.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable lets Unity store these private fields as part of the component that owns this
/// object.
/// </summary>
[Serializable]
public class GameMessageSprites
{
	[SerializeField] private Sprite start;
	[SerializeField] private Sprite start8Bit;
	[SerializeField] private Sprite gameOver;
	[SerializeField] private Sprite gameOver8Bit;
	[SerializeField] private Sprite timeUp;
	[SerializeField] private Sprite challengeComplete;
	[SerializeField] private Sprite nextGame;
	[SerializeField] private Sprite lastGame8Bit;
	[SerializeField] private Sprite lastGame;

	public Sprite Start
	{
		get { return this.start; }
		set { this.start = value; }
	}
	
	public Sprite Start8Bit
	{
		get { return this.start8Bit; }
		set { this.start8Bit = value; }
	}

	public Sprite GameOver
	{
		get { return this.gameOver; }
		set { this.gameOver = value; }
	}
	
	public Sprite GameOver8Bit
	{
		get { return this.gameOver8Bit; }
		set { this.gameOver8Bit = value; }
	}

	public Sprite TimeUp
	{
		get { return this.timeUp; }
		set { this.timeUp = value; }
	}

	public Sprite ChallengeComplete
	{
		get { return this.challengeComplete; }
		set { this.challengeComplete = value; }
	}
	
	public Sprite NextGame
	{
		get { return this.nextGame; }
		set { this.nextGame = value; }
	}

	public Sprite LastGame8Bit
	{
		get { return this.lastGame8Bit; }
		set { this.lastGame8Bit = value; }
	}
	
	public Sprite LastGame
	{
		get { return this.lastGame; }
		set { this.lastGame = value; }
	}
}
