/*
 * Builds a Pong scene in code and plays it with keys, clicks and a spare paddle collider.
 * PongScene wires a ball prefab under an inactive holder, BallManager, PongGameManager,
 * PongGUIManager with its texts, goals at x = ±8 and paddles at x = ±7. Served balls become
 * children of the BallManager, which Balls lists. Serve places the BallManager on a goal so the
 * new ball scores at once, and Hit puts the spare paddle on a ball for one frame. The tests check
 * the menu, paddle limits, player 2's tracking, pausing, scoring, the end of a game and the growth
 * of ball speed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PongTests : Game
{
	PongGameManager manager;
	PongGUIManager gui;
	BallManager balls;
	ScoreTrigger p1Goal, p2Goal;
	GameObject paddle;
	PongPaddle p1Paddle, p2Paddle;

	static GUIText Text(string name) { return Make(name, typeof(GUIText)).GetComponent<GUIText>(); }

	/// <summary>
	/// The clip name is what later shows up in Engine.Sounds.
	/// </summary>
	static T Sounding<T>(string name, string clip) where T : Component
	{
		GameObject go = Make(name, typeof(AudioSource), typeof(T));
		go.audio.clip = new AudioClip(clip, 0.5f);
		return go.GetComponent<T>();
	}

	ScoreTrigger Goal(ScoreTrigger.Players player, float x)
	{
		ScoreTrigger goal = Sounding<ScoreTrigger>(player + " Goal", "goal");
		// The collider is 20 units tall, so a ball crossing the goal line at any height in play
		// touches it.
		goal.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 20, 1);
		goal.transform.position = new Vector3(x, 0, 0);
		goal.playerGoal = player;
		goal.ballmanager = balls;
		goal.gamemanager = manager;
		return goal;
	}

	static PongPaddle Paddle(ScoreTrigger.Players player, float x)
	{
		PongPaddle paddle = Make(player + " Paddle", typeof(BoxCollider), typeof(PongPaddle)).GetComponent<PongPaddle>();
		paddle.GetComponent<BoxCollider>().size = new Vector3(0.5f, 3, 1);
		paddle.transform.position = new Vector3(x, 0, 0);
		paddle.player = player;
		// Paddle height is clamped to the range -1 to 1.
		paddle.minY = -1;
		paddle.maxY = 1;
		return paddle;
	}

	/// <summary>The Pong scene: the ball prefab sits under an inactive holder, out of play, as an asset would.</summary>
	void PongScene()
	{
		var assets = new GameObject("Assets");
		// The inactive holder keeps the prefab out of play, so only served copies move.
		assets.SetActive(false);
		NormalBall ball = Sounding<NormalBall>("Ball", "bounce");
		ball.gameObject.AddComponent<Rigidbody>();
		ball.gameObject.AddComponent<SphereCollider>();
		ball.gameObject.layer = LayerMask.NameToLayer("Pong Balls");
		ball.transform.parent = assets.transform;

		balls = Sounding<BallManager>("BallManager", "serve");
		balls.ballPrefab = ball.transform;
		manager = Make("GameManager", typeof(AudioSource), typeof(PongGameManager)).GetComponent<PongGameManager>();
		manager.ballmanager = balls;
		manager.gameOverSound = new AudioClip("game over", 1f);
		manager.p1name = "Ann";
		manager.p2name = "Bob";

		gui = Make("GUI", typeof(PongGUIManager)).GetComponent<PongGUIManager>();
		gui.gameOverText = Text("GameOver"); gui.pauseText = Text("Pause"); gui.scoreText = Text("Score");
		gui.p1ScoreText = Text("P1Score"); gui.p2ScoreText = Text("P2Score");
		gui.p1NameText = Text("P1Name"); gui.p2NameText = Text("P2Name");
		gui.winText = Text("Win"); gui.gameOverInstructions = Text("ClickToContinue"); gui.pongText = Text("Pong");
		gui.gSkin = new GUISkin();
		gui.background = new Texture2D(64, 64);

		p1Goal = Goal(ScoreTrigger.Players.Player1, -8);
		p2Goal = Goal(ScoreTrigger.Players.Player2, 8);
		p1Paddle = Paddle(ScoreTrigger.Players.Player1, -7);
		p2Paddle = Paddle(ScoreTrigger.Players.Player2, 7);
		paddle = Make("Paddle", typeof(BoxCollider));
		// The spare paddle is parked 50 units up until Hit moves it onto a ball.
		paddle.transform.position = new Vector3(0, 50, 0);
		Engine.Step();
	}

	List<Transform> Balls() { return balls.transform.Cast<Transform>().ToList(); }

	static void Hold(KeyCode key, int frames)
	{
		Input.SetKey(key, true);
		Engine.Step(frames);
		Input.SetKey(key, false);
	}

	/// <summary>
	/// After one frame down, the key stays up for a frame so that the next press counts as new.
	/// </summary>
	static void Key(KeyCode key)
	{
		Hold(key, 1);
		Engine.Step();
	}

	void Serve(ScoreTrigger into)
	{
		// Serving from inside the goal's collider scores on the next frame.
		balls.transform.position = into.transform.position;
		Key(KeyCode.Space);
	}

	/// <summary>The paddle meets the ball for one frame, then leaves it.</summary>
	void Hit(Transform ball)
	{
		paddle.transform.position = ball.position;
		Engine.Step();
		// The paddle is moved away again before the next step, so the ball is hit once.
		paddle.transform.position = new Vector3(0, 50, 0);
		Engine.Step();
	}

	[Fact]
	public void MenuInstructionsStartServePauseAndQuitToTheMenu()
	{
		PongScene();
		Assert.True(gui.pongText.enabled);
		Assert.False(gui.scoreText.enabled);
		// Time stands still while the menu is up.
		Assert.Equal(0f, Time.timeScale);
		Click("Instructions");
		Assert.True(Drawn("Back"));
		Assert.False(Drawn("Start Game"));
		Click("Back");
		Click("Start Game");
		Assert.Equal(PongGameState.State.Playing, PongGameState.status);
		Assert.False(gui.pongText.enabled);
		Assert.True(gui.scoreText.enabled && gui.p1ScoreText.enabled && gui.p2NameText.enabled);
		Assert.Equal("Ann", gui.p1NameText.text);
		Assert.Equal(1f, Time.timeScale);

		// Player 1's paddle: W up as far as its limit, then S down at 10 a second.
		Hold(KeyCode.W, 20);
		Assert.Equal(1f, p1Paddle.transform.position.y);
		Hold(KeyCode.S, 3);
		// Three frames at 10 units a second take the paddle from 1 to 0.4, so each frame lasts
		// 0.02 s: 1 - 3 × 10 × 0.02 = 0.4.
		Assert.Equal(0.4f, p1Paddle.transform.position.y, 3);

		Key(KeyCode.Space);
		Vector3 v = Balls().Single().rigidbody.velocity;
		Assert.Equal(5f, Mathf.Abs(v.x), 3);
		// The serve's horizontal speed is 5, and its vertical speed lies between 1.25 and 5.
		Assert.InRange(Mathf.Abs(v.y), 1.25f, 5f);
		Assert.Equal("serve", Engine.Sounds.Last());
		// Player 2's paddle keeps level with the ball, then waits at its limit on the ball's side.
		Transform served = Balls().Single();
		Engine.Step(3);
		Assert.NotEqual(0f, served.position.y);
		Assert.Equal(served.position.y, p2Paddle.transform.position.y, 3);
		Engine.Run(1);
		// Mathf.Sign gives ±1, which equals the paddle's limit on the ball's side.
		Assert.Equal(Mathf.Sign(served.position.y), p2Paddle.transform.position.y);
		Engine.Run(2);
		Assert.Empty(Balls());
		Assert.Equal(1, PongGameState.p1score + PongGameState.p2score);

		Key(KeyCode.Space);
		Transform ball = Balls().Single();
		Key(KeyCode.P);
		Assert.Equal(PongGameState.State.Paused, PongGameState.status);
		Assert.True(gui.pauseText.enabled);
		Vector3 at = ball.position;
		Hold(KeyCode.W, 10);
		Hold(KeyCode.S, 10);
		// While the game is paused, neither the ball nor the paddle moves.
		Assert.Equal(at, ball.position);
		Assert.Equal(0.4f, p1Paddle.transform.position.y, 3);
		Key(KeyCode.P);
		Engine.Step();
		Assert.False(gui.pauseText.enabled);
		Assert.NotEqual(at, ball.position);

		Key(KeyCode.P);
		Click("Quit");
		Assert.Equal(PongGameState.State.Menu, PongGameState.status);
		Assert.Empty(Balls());
		// Quitting clears both scores and removes every ball.
		Assert.Equal(0, PongGameState.p1score + PongGameState.p2score);
		Assert.True(gui.pongText.enabled);
		Assert.False(gui.scoreText.enabled);
		Click("Main Menu");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void GoalsScoreForTheOtherPlayerEndTheGameAndHitsSpeedBallsUpToTheCap()
	{
		PongScene();
		// With winScore 2, p2 scores 1 and then p1 scores 2, so Ann wins.
		manager.winScore = 2;
		Click("Start Game");
		Serve(p1Goal);
		Assert.Equal(1, PongGameState.p2score);
		Assert.Equal(0, PongGameState.p1score);
		Assert.Empty(Balls());
		Assert.Contains("goal", Engine.Sounds);
		Assert.Equal("1", gui.p2ScoreText.text);
		Assert.Equal(PongGameState.State.Playing, PongGameState.status);
		Serve(p2Goal);
		Serve(p2Goal);
		Assert.Equal(PongGameState.State.Gameover, PongGameState.status);
		Assert.True(gui.gameOverText.enabled && gui.winText.enabled);
		Assert.Equal("Ann wins!", gui.winText.text);
		Assert.Contains("game over", Engine.Sounds);
		Assert.Equal(0f, Time.timeScale);
		// Any click at game over returns to the menu and resets the score texts.
		Engine.ClickAt(new Vector2(10, 10));
		Assert.Equal(PongGameState.State.Menu, PongGameState.status);
		Assert.Equal("0", gui.p1ScoreText.text);

		manager.winScore = 1;
		// Serve moved the BallManager onto a goal, so it is put back at the origin.
		balls.transform.position = Vector3.zero;
		Click("Start Game");
		Key(KeyCode.Space);
		Transform ball = Balls().Single();
		float speed = ball.rigidbody.velocity.magnitude;
		// With the cap at 1.15 times the serve speed, the first hit gives 1.1 times; the second
		// would give 1.21 times and is held at 1.15.
		ball.GetComponent<NormalBall>().maxVelocity = speed * 1.15f;
		Hit(ball);
		Assert.Equal(speed * 1.1f, ball.rigidbody.velocity.magnitude, 3);
		Assert.Equal("bounce", Engine.Sounds.Last());
		Hit(ball);
		Assert.Equal(speed * 1.15f, ball.rigidbody.velocity.magnitude, 3);

		// Off the top of the screen: a new ball is served from the BallManager.
		ball.position = new Vector3(0, 12, 0);
		Engine.Step();
		Assert.True(ball == null);
		Transform next = Balls().Single();
		Assert.InRange(next.position.magnitude, 0f, 0.2f);

		// A ball on both goal lines in one step scores for both: a tie at winScore.
		p1Goal.transform.position = p2Goal.transform.position = next.position;
		Engine.Step();
		Assert.Equal(PongGameState.State.Gameover, PongGameState.status);
		Assert.Equal("Tie!", gui.winText.text);
	}
}
