/*
 * Exercises single scene components through the GameTest harness. Each test finds objects by
 * hierarchy path, advances time with Run or Engine.Step(Frame), captures console text with Output,
 * and asserts on component state, PlayerPrefs or logged lines. The tests cover the audio and sound
 * players, play-time reporting, shop price summing, part meshes, small UI scripts, a blend-shape
 * blink, and the inventory equip and slot flows. No test sets up its scene, so paths and starting
 * state, such as the already equipped sword, come from the harness.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ComponentTests : GameTest
{
	/// <summary>
	/// Loads every asset under the Sounds resources folder and returns the first one with a
	/// matching name. Cast throws if any asset there is not an AudioClip, and First throws when no
	/// clip matches, so a typo fails the test rather than passing null to a player.
	/// </summary>
	static AudioClip Clip(string name) { return Resources.LoadAll("Sounds").Cast<AudioClip>().First(c => c.name == name); }

	/// <summary>Named one-shots always play, clip ones not over another; unknown names warn.</summary>
	[Fact]
	public void AudioPlayerPlaysOneShotsAndDropsClipsWhilePlaying()
	{
		var audio = Find<AudioPlayer>("Managers/Audio");
		HelixGame.Instance.GameOver(false);
		Run(0.5f);
		// Four calls are captured together. The roll clip starts, bounce is dropped because roll
		// is still playing, the named deny sound plays anyway, and an unknown name only logs a
		// warning.
		var output = Output(() => { audio.PlaySound(Clip("roll")); audio.PlaySound(Clip("bounce")); audio.PlaySound("deny"); audio.PlaySound("nothing"); });
		// Lines are trimmed and blank entries removed, so exactly three lines must appear in this
		// order; the missing bounce line is the drop.
		Assert.Equal(new[] { "[sound] roll", "[sound] deny", "Warning: Can't find audioclip with name : nothing" }, output.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()));
		// A further 1.05 s is expected to outlast roll, so the same bounce clip is accepted this
		// time.
		Run(1.05f);
		Assert.Contains("[sound] bounce", Output(() => audio.PlaySound(Clip("bounce"))));
	}

	/// <summary>Named loops on child objects; the main loop keeps its clip until stopped; mute.</summary>
	[Fact]
	public void AudioPlayerStartsChangesStopsAndMutesLoops()
	{
		var audio = Find<AudioPlayer>("Managers/Audio");
		// A named loop gets its own child, named LoopSoundObject_ plus the name, which is separate
		// from the main loopSoundSource.
		audio.PlayLoopSound(Clip("roll"), 0f, "wind");
		var loop = Find("Managers/Audio/LoopSoundObject_wind").GetComponent<AudioSource>();
		Assert.True(loop.isPlaying && loop.loop);
		Assert.Equal("roll", loop.clip.name);
		audio.StopLoopSound("wind");
		Assert.NotNull(Find("Managers/Audio/LoopSoundObject_wind"));
		// Stopping a named loop leaves its child in place until a frame passes, so checks made in
		// the same frame still find it.
		Engine.Step(Frame);
		Assert.Null(Find("Managers/Audio/LoopSoundObject_wind"));
		// Once the old child is gone, the same name builds a fresh source that carries the new
		// clip.
		audio.PlayLoopSound(Clip("deny"), 0f, "wind");
		Assert.Equal("deny", Find<AudioSource>("Managers/Audio/LoopSoundObject_wind").clip.name);

		// The unnamed main loop ignores a second clip while one is playing. Bounce only replaces
		// roll after StopLoopSound.
		audio.PlayLoopSound(Clip("roll"));
		audio.PlayLoopSound(Clip("bounce"));
		Assert.Equal("roll", audio.loopSoundSource.clip.name);
		audio.StopLoopSound();
		audio.PlayLoopSound(Clip("bounce"));
		Assert.Equal("bounce", audio.loopSoundSource.clip.name);

		audio.StopLoopSound();
		// The second argument is a time of 0.5 s. Stopping after 0.3 s and running 0.5 s more
		// leaves no clip, while letting a fresh start run 0.6 s keeps reward assigned.
		audio.PlayLoopSound(Clip("reward"), 0.5f);
		Run(0.3f);
		audio.StopLoopSound();
		Run(0.5f);
		Assert.Null(audio.loopSoundSource.clip);
		audio.PlayLoopSound(Clip("reward"), 0.5f);
		Run(0.6f);
		Assert.Equal("reward", audio.loopSoundSource.clip.name);

		// Muting reaches only the two main sources, so named loop children stay unmuted. A muted
		// one-shot is still logged, with a (muted) suffix.
		audio.MuteSounds(true);
		Assert.True(audio.oneShotSoundsSource.mute && audio.loopSoundSource.mute);
		Assert.False(Find<AudioSource>("Managers/Audio/LoopSoundObject_wind").mute);
		Assert.Contains("[sound] bounce (muted)", Output(() => audio.PlaySound("bounce")));
		audio.MuteSounds(false);
		Assert.False(audio.oneShotSoundsSource.mute || audio.loopSoundSource.mute);
	}

	/// <summary>Each SoundPlayer one-shot gets its own object, removed after its clip's length.</summary>
	[Fact]
	public void SoundPlayerOverlapsOneShots()
	{
		var sound = Find<SoundPlayer>("Managers/Sound");
		// Unlike AudioPlayer, every call logs and spawns its own OneShotObject_ child, so two
		// bounces overlap instead of the second being dropped.
		var output = Output(() => { sound.PlaySound(Clip("bounce")); sound.PlaySound(Clip("bounce")); sound.PlaySound(Clip("roll")); });
		Assert.Equal(3, output.Split('\n').Count(l => l.StartsWith("[sound]")));
		var t = sound.transform;
		Func<string, int> count = name => Enumerable.Range(0, t.childCount).Count(i => t.GetChild(i).name == "OneShotObject_" + name);
		Assert.Equal(2, count("bounce"));
		Assert.Equal(1, count("roll"));
		// Both bounce objects are gone at 0.25 s while roll stays until some point before 1.05 s,
		// which brackets each clip's length.
		Run(0.25f);
		Assert.Equal(0, count("bounce"));
		Assert.Equal(1, count("roll"));
		Run(0.8f);
		Assert.Equal(0, t.childCount);
	}

	/// <summary>Play time goes to TimeInGame after saveTime; a type change drops the rest.</summary>
	[Fact]
	public void TimeCounterReportsPlayTimeAfterSaveTime()
	{
		// Nothing is stored at 9.5 s, and a value appears by 10.1 s. The range allows up to two
		// frames past 10 for the step that crosses the mark.
		Run(9.5f);
		Assert.Equal(0f, PlayerPrefs.GetFloat("achieve_level_TimeInGame", 0f));
		Run(0.6f);
		float reported = PlayerPrefs.GetFloat("achieve_level_TimeInGame", 0f);
		Assert.InRange(reported, 10f, 10f + 2 * Frame);

		// The run stops at 19.1 s, just short of another ten seconds. The game over and second
		// chance then restart the count, so nothing more is written by the end.
		Run(9f);
		HelixGame.Instance.GameOver(false);
		Run(5f);
		HelixGame.Instance.ActivateSecondChance();
		Run(9f);
		Assert.Equal(reported, PlayerPrefs.GetFloat("achieve_level_TimeInGame", 0f));
	}

	/// <summary>FindAll takes the shop's locks, shown or not; the sum counts the shown Shop locks alone.</summary>
	[Fact]
	public void PriceChangerSumsTheShownShopPrices()
	{
		// Ball2 becomes a Shop lock priced 250 and Ball3 is hidden. A printed total of exactly 250
		// shows that hidden items and other lock types add nothing.
		var ball2 = Find<LockItem>("UI/Shop/Ball2");
		ball2.typeLock = TypeOfLock.Shop;
		ball2.price = 250;
		Find("UI/Shop/Ball3").SetActive(false);
		// FindAll runs first, so CalculateAllPrice sees the items as changed above.
		Call("Managers/PriceChanger", "FindAll");
		Assert.Equal("250", Output(() => Call("Managers/PriceChanger", "CalculateAllPrice")).Trim());
	}

	/// <summary>18·N vertices, four triangles a unit, both ends closed; the type sets material and death.</summary>
	[Fact]
	public void MeshGeneratorBuildsAClosedPart()
	{
		// With angleUnit 3 the mesh has 18 × 3 = 54 vertices and 72 indices, which is 24
		// triangles. Vertices 12 and 24 share a position, so neighbouring units meet at one point
		// but keep separate vertices.
		var go = MeshGenerator.Instance.GenerateMesh(new Part { angleUnit = 3, typePartIndex = 2 });
		var mesh = go.GetComponent<MeshFilter>().mesh;
		Assert.Equal(54, mesh.vertices.Length);
		Assert.Equal(mesh.vertices[12], mesh.vertices[24]);
		Assert.Equal(3 * 24, mesh.triangles.Length);
		Assert.Equal(new[] { 0, 6, 12, 18, 24, 30 }, mesh.triangles.Take(6));
		// Indices 36 to 47 are two quads of two triangles each, one on vertices 2, 3, 8, 9 and one
		// on 40, 41, 50, 51.
		Assert.Equal(new[] { 2, 3, 8, 3, 9, 8, 50, 51, 40, 51, 41, 40 }, mesh.triangles.Skip(36).Take(12));
		// typePartIndex selects an entry in BlockGenerator.typePart_Properties. Index 2 supplies
		// that entry's material and a death part; index 1 gives the Basic material and no death.
		Assert.Same(BlockGenerator.Instance.typePart_Properties[2].material, go.GetComponent<MeshRenderer>().sharedMaterial);
		Assert.True(go.GetComponent<HelixPart>().isDeath);

		var basic = MeshGenerator.Instance.GenerateMesh(new Part { angleUnit = 1, typePartIndex = 1 });
		// The whole 24-index list for one unit is fixed here, so any change in vertex order or
		// winding fails.
		Assert.Equal(new[] { 0, 6, 12, 13, 7, 1, 10, 11, 16, 11, 17, 16, 2, 3, 8, 3, 9, 8, 14, 15, 4, 15, 5, 4 }, basic.GetComponent<MeshFilter>().mesh.triangles);
		Assert.Equal("Basic", basic.GetComponent<MeshRenderer>().sharedMaterial.name);
		Assert.False(basic.GetComponent<HelixPart>().isDeath);
	}

	/// <summary>Informer, popup close, tab sprites and the RVC camera depth.</summary>
	[Fact]
	public void SmallUiScriptsShowAndHide()
	{
		SimpleInformer.Instance.ShowInfo("Saved");
		Assert.True(Find("UI/Informer").activeSelf);
		Assert.Equal("Saved", Find<UILabel>("UI/Informer/Text").text);
		SimpleInformer.Instance.BtnOk();
		Assert.False(Find("UI/Informer").activeSelf);

		Find("UI/Shop").SetActive(true);
		// Clicking the shop popup itself hides it.
		Click("UI/Shop");
		Assert.False(Find("UI/Shop").activeSelf);

		foreach (var on in new[] { true, false })
		{
			// The method name is built from the bool's text, calling TabSetActive_True and then
			// TabSetActive_False. Both the sprite and the button's normal sprite must follow.
			Call("UI/Tab", "TabSetActive_" + on);
			var sprite = on ? "TabOn" : "TabOff";
			Assert.Equal(sprite, Find<UI2DSprite>("UI/Tab").sprite2D.name);
			Assert.Equal(sprite, Find<UIButton>("UI/Tab").normalSprite2D.name);
		}

		var camera = Find<Camera>("UI/Camera");
		Assert.Equal(1f, camera.depth);
		// Activating RewardDialogFree raises the UI camera depth from 1 to 3, and deactivating it
		// restores 1. Each change is visible only after a frame.
		Find("UI/RewardDialogFree").SetActive(true);
		Engine.Step(Frame);
		Assert.Equal(3f, camera.depth);
		Find("UI/RewardDialogFree").SetActive(false);
		Engine.Step(Frame);
		Assert.Equal(1f, camera.depth);
	}

	/// <summary>The blink weight swings between min and max, overshooting by at most a step.</summary>
	[Fact]
	public void CatBlinksBetweenMinAndMax()
	{
		Find("Tower/Ball/Cat").SetActive(true);
		var smr = Find<SkinnedMeshRenderer>("Tower/Ball/Cat");
		// Samples blend shape 12 over 270 frames. At 50 × Frame per frame, the weight may pass 0
		// or 100 by at most one step before turning.
		var weights = Enumerable.Range(0, 270).Select(i => { Engine.Step(Frame); return smr.blendShapeWeights[12]; }).ToList();
		float step = 50f * Frame;
		Assert.InRange(weights.Min(), -step, 0f);
		Assert.InRange(weights.Max(), 100f, 100f + step);
		int top = weights.IndexOf(weights.Max());
		// The peak must not be the last sample and must be followed by lower values, which proves
		// the weight turns back down.
		Assert.True(top < weights.Count - 1 && weights.Last() < weights[top]);
	}

	/// <summary>EquipItems equips its IDs with the prefab at the hand, then removes itself.</summary>
	[Fact]
	public void EquipItemsEquipsTheSword()
	{
		// No equip call is made here: EquipItems has already put the sword in the weapon slot with
		// one Sword(Clone) under Hand, and has removed itself.
		var item = Find<InvEquipment>("Inventory/Character").GetItem(InvBaseItem.Slot.Weapon);
		Assert.Equal("Sword", item.baseItem.name);
		var hand = Find("Inventory/Character/Hand").transform;
		Assert.Equal(1, hand.childCount);
		Assert.Equal("Sword(Clone)", hand.GetChild(0).name);
		Assert.Null(Find<EquipItems>("Inventory/Character"));
	}

	/// <summary>Random clicks equip database items in their slots, with their prefabs.</summary>
	[Fact]
	public void EquipRandomItemEquipsDatabaseItems()
	{
		var equipment = Find<InvEquipment>("Inventory/Character");
		// Twenty random clicks are relied on to fill all three slots. The frame step lets Destroy
		// remove replaced attachments before children are counted.
		for (int i = 0; i < 20; i++) Click("Inventory/Random");
		Engine.Step(Frame);
		foreach (var (slot, point) in new[] { (InvBaseItem.Slot.Shield, "Arm"), (InvBaseItem.Slot.Head, "Head"), (InvBaseItem.Slot.Weapon, "Hand") })
		{
			var item = equipment.GetItem(slot);
			Assert.Equal(slot, item.baseItem.slot);
			// A rolled itemLevel must lie between the base item's minItemLevel and maxItemLevel.
			Assert.InRange(item.itemLevel, item.baseItem.minItemLevel, item.baseItem.maxItemLevel);
			var attach = Find("Inventory/Character/" + point).transform;
			Assert.Equal(1, attach.childCount);
			Assert.Equal(item.baseItem.attachment.name + "(Clone)", attach.GetChild(0).name);
		}
	}

	/// <summary>Slot clicks move the sword between equipment and bag; a slot of another kind refuses it.</summary>
	[Fact]
	public void SlotClicksMoveItemsBetweenStorageAndEquipment()
	{
		var equipment = Find<InvEquipment>("Inventory/Character");
		var sword = equipment.GetItem(InvBaseItem.Slot.Weapon);
		// Clicking a filled slot moves its item into the static UIItemSlot.draggedItem and empties
		// the slot. Clicking an empty bag slot drops the item there.
		Click("Inventory/WeaponSlot");
		Assert.Same(sword, UIItemSlot.draggedItem);
		Assert.Null(equipment.GetItem(InvBaseItem.Slot.Weapon));
		Click("Inventory/Bag/Slot0");
		// The sword clone under Hand is destroyed, which only shows after a frame.
		Engine.Step(Frame);
		Assert.Null(UIItemSlot.draggedItem);
		Assert.Same(sword, Find<UIItemStorage>("Inventory/Bag").GetItem(0));
		Assert.Equal(0, Find("Inventory/Character/Hand").transform.childCount);

		Click("Inventory/Bag/Slot0");
		// The shield slot refuses a weapon, so the sword stays dragged and the shield slot stays
		// empty. The weapon slot then takes it and attaches the prefab without a frame step.
		Click("Inventory/ShieldSlot");
		Assert.Same(sword, UIItemSlot.draggedItem);
		Assert.Null(equipment.GetItem(InvBaseItem.Slot.Shield));
		Click("Inventory/WeaponSlot");
		Assert.Null(UIItemSlot.draggedItem);
		Assert.Same(sword, equipment.GetItem(InvBaseItem.Slot.Weapon));
		Assert.Equal(1, Find("Inventory/Character/Hand").transform.childCount);
	}
}
