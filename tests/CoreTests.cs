/*
 * Checks core wiring on a freshly launched device: that the event manager ignores a repeated
 * listener, that the Play and Daily buttons start or refuse a run, and that Escape becomes a
 * back-button event.
 */
using System;
using UnityEngine;
using Xunit;

public class CoreTests {

	[Fact]
	public void AHandlerAddedTwiceRunsOnce () {
		Device.Launch();
		int calls = 0;
		Action<GameEventType.QuitGame> handler = e => calls++;
		EventManager.Instance.AddListener(handler);
		EventManager.Instance.AddListener(handler);
		EventManager.Instance.TriggerEvent(new GameEventType.QuitGame());
		Assert.Equal(1, calls);
	}

	[Fact]
	public void PlayLeavesTheMenuAndStartsTheRun () {
		Device.Launch();
		Device.Frames(1);
		var tapped = Device.Listen<GameEventType.TappedToStart>();
		var started = Device.Listen<GameEventType.GameStartedEvent>();
		Scene.Tap("Play");
		Assert.False(GameManager.inMainMenu());
		Assert.False(GameManager.playingDaily);
		Assert.Single(tapped);
		Assert.Single(started);
	}

	[Fact]
	public void DailyIsRefusedWhileLocked () {
		Device.Launch();
		Device.Frames(1);
		var started = Device.Listen<GameEventType.GameStartedEvent>();
		Scene.Tap("Daily");
		Assert.True(GameManager.inMainMenu());
		Assert.Empty(started);
	}

	[Fact]
	public void EscapeRaisesBackButtonPressed () {
		Device.Launch();
		var back = Device.Listen<GameEventType.BackButtonPressed>();
		// The stub reports Escape as pressed only until the first frame ends while it stays held,
		// so two frames must give exactly one back event.
		Input.Press(KeyCode.Escape);
		Device.Frames(2);
		Assert.Single(back);
	}
}
