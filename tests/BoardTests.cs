// The forge board: firing minerals on named slots, their fusion, burnt slots, a full board.
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests
{
	/// <summary>
	/// The board is read from the Game singleton on every use, so each test sees the board that its
	/// own setup just built.
	/// </summary>
	static Board Board { get { return Game.Instance.board; } }
	static Slot Slot(int i) { return Board.getSlot((short)i); }

	/// <summary>
	/// The stove skill is set after the board is reached. The tests show that at level 0 three
	/// matching minerals in a row stay apart, and at level 1 they fuse.
	/// </summary>
	static void AtBoard(short stoveLevel)
	{
		Play.Veteran();
		Play.ToBoard();
		Blacksmith.Instance.setSkillLevel((short)Constants.WORK_ID.COOPER_STOVE, stoveLevel);
	}

	[Fact]
	public void ATapFiresTheGunsNextMineralAndTheGunReloads()
	{
		AtBoard(0);
		// Index 1 of the queue is the mineral after the current one, and after one shot it must
		// become current.
		Mineral first = Board.mineralGun.getCurrentMineral(), second = Board.mineralGun.mineralsQueue[1];
		int turn = Game.Instance.session.getNbTurn();
		Play.Do("click Slot7", "wait 1");
		Assert.Same(first, Slot(7).getMineral());
		Assert.Same(second, Board.mineralGun.getCurrentMineral());
		// After reloading, every queued mineral must have a nature above 0, so no empty entry is
		// left behind.
		Assert.All(Board.mineralGun.mineralsQueue, m => Assert.True(m.getNature() > 0));
		Assert.Equal(turn + 1, Game.Instance.session.getNbTurn());
		// a taken slot refuses the next mineral: no turn passes
		Play.Do("click Slot7", "wait 1");
		Assert.Same(first, Slot(7).getMineral());
		Assert.Equal(turn + 1, Game.Instance.session.getNbTurn());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ThreeSameMineralsSideBySideFuseIntoTheNextNature()
	{
		AtBoard(1);
		// The fused mineral ends up on the last slot clicked. Three nature-1 minerals give a
		// nature-2 mineral, and the final "wait 2" lets the fusion finish before the score is
		// read.
		Play.Do("click Slot0", "wait 1", "click Slot1", "wait 1", "click Slot2", "wait 2");
		Assert.Equal(2, Slot(2).getMineralNature());
		Assert.True(Slot(0).isEmpty() && Slot(1).isEmpty());
		Assert.Contains("scoreValue: 2", Play.Do("show gameViewPrefab(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FusionNeedsTheSkillAndOrthogonalNeighbours()
	{
		AtBoard(0);
		Play.Do("click Slot0", "wait 1", "click Slot1", "wait 1", "click Slot2", "wait 2");
		// Select yields a sequence of shorts, and Assert.Equal compares it element by element with
		// the array.
		Assert.Equal(new short[] { 1, 1, 1 }, new[] { Slot(0), Slot(1), Slot(2) }.Select(s => s.getMineralNature()));
		// The skill is raised only now, so the diagonal shots below show that adjacency alone
		// blocks this fusion.
		Blacksmith.Instance.setSkillLevel((short)Constants.WORK_ID.COOPER_STOVE, 1);
		// diagonal neighbours only: Slot9 touches Slot14 and Slot16 corner to corner
		Play.Do("click Slot14", "wait 1", "click Slot16", "wait 1", "click Slot9", "wait 2");
		Assert.Equal(new short[] { 1, 1, 1 }, new[] { Slot(14), Slot(16), Slot(9) }.Select(s => s.getMineralNature()));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ABurntSlotRefusesMineralsUntilItsCountdownEnds()
	{
		AtBoard(0);
		// With a countdown of 2, a click on Slot3 is refused and no turn passes. Each accepted
		// shot elsewhere lowers the count: Slot10 brings it to 1, Slot11 to 0, and then Slot3
		// takes a mineral.
		Slot(3).setBurn(2, false);
		int turn = Game.Instance.session.getNbTurn();
		Play.Do("click Slot3", "wait 1");
		Assert.True(Slot(3).isEmpty());
		Assert.Equal(turn, Game.Instance.session.getNbTurn());
		Assert.Contains("burnTurnTxt: 2", Play.Do("show Slot3"));
		Play.Do("click Slot10", "wait 1");
		Assert.Contains("burnTurnTxt: 1", Play.Do("show Slot3"));
		Play.Do("click Slot11", "wait 1", "click Slot3", "wait 1");
		Assert.False(Slot(3).isBurnt());
		Assert.True(Slot(3).isMineral());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ANewDaysMagicSlotsTakeOnlyTheFreeSlotsLeft()
	{
		AtBoard(0);
		// The nature is forced to 1 before each shot because a heavier mineral is not fired by a
		// click, as AHeavyMineral shows. This leaves exactly Slot28 and Slot29 free for the magic
		// slots.
		Blacksmith.Instance.setSkillLevel(2, 3);
		for (int i = 0; i < 28; i++) { Board.mineralGun.getCurrentMineral().setNature(1); Play.Do("click Slot" + i, "wait 0.5"); }
		Board.reinitMagicSlot();
		Assert.True(Slot(28).isMagic() && Slot(29).isMagic());
		Assert.Equal(2, Enumerable.Range(0, 30).Count(i => Slot(i).isMagic()));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AFullBoardEndsTheGame()
	{
		AtBoard(0);
		for (int i = 0; i < 30; i++) Play.Do("click Slot" + i, "wait 0.5");
		// The extra wait lets the end of the game be detected after the thirtieth shot.
		Play.Do("wait 2");
		Assert.True(Game.Instance.gameIsOver());
		Assert.Empty(Engine.Errors);
	}

	/// <summary>Molds of these types placed on Slot0..Slot2, each filled with two minerals of its nature fired below it.</summary>
	static Weapon Fuse(Constants.MOLD_TYPE[] molds, short[] natures, System.Action beforeLast = null)
	{
		AtBoard(0);
		// Molds go on Slot0 to Slot2, and each column's minerals are fired onto c+6 and c+12,
		// treating the board as rows of six. The natures are then overwritten so the result does
		// not depend on what the gun held.
		Board.slotMolds.init(molds.Select(m => (int)m).ToArray());
		for (int c = 0; c < 3; c++)
		{
			Play.Do("click Slot" + (6 + c), "wait 1", "click Slot" + (12 + c), "wait 1");
			Slot(6 + c).getMineral().setNature(natures[c]);
			Slot(12 + c).getMineral().setNature(natures[c]);
			// beforeLast runs after the third column is filled and before the third mold is
			// dragged, so anything it changes takes effect in the final fusion. Single throws
			// unless exactly one weapon is left on the board.
			if (c == 2 && beforeLast != null) beforeLast();
			Play.Do("drag slotMolds Slot" + c, "wait 1");
		}
		Play.Do("wait 3");
		return Enumerable.Range(0, 30).Select(i => Slot(i).getWeapon()).Single(w => w != null);
	}

	static readonly Constants.MOLD_TYPE B = Constants.MOLD_TYPE.BLADE, H = Constants.MOLD_TYPE.HANDLE;

	[Fact]
	public void MoldsFilledFromMineralsFuseIntoAWeaponOfTheirParts()
	{
		Weapon weapon = Fuse(new[] { B, B, H }, new short[] { 1, 1, 1 });
		Assert.NotNull(weapon.GetComponent<Sword>());
		Assert.True(Slot(6).isEmpty() && Slot(14).isEmpty());
		Assert.Empty(Engine.Errors);
		// on a phone whose locale writes decimals with a comma, the data's dotted multipliers give the same weapon
		System.Globalization.CultureInfo comma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		try
		{
			Weapon again = Fuse(new[] { B, B, H }, new short[] { 1, 1, 1 }, () => System.Globalization.CultureInfo.CurrentCulture = comma);
			Assert.Equal(new[] { weapon.getDamage(), weapon.getSpeed(), weapon.getDefense() }, new[] { again.getDamage(), again.getSpeed(), again.getDefense() });
		}
		finally { System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture; }
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AHeavyMineralIsFiredOnlyByAHold()
	{
		AtBoard(0);
		Mineral heavy = Board.mineralGun.getCurrentMineral();
		// A nature-2 mineral is not fired by a click, but dragging Slot4 onto itself counts as a
		// hold and fires it.
		heavy.setNature(2);
		Play.Do("click Slot4", "wait 1");
		Assert.True(Slot(4).isEmpty());
		Play.Do("drag Slot4 Slot4", "wait 1");
		Assert.Same(heavy, Slot(4).getMineral());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AMoldGoesBackWhereItCannotFillAndAGemMoldMakesAGem()
	{
		AtBoard(0);
		Molt first = Board.slotMolds.getCurrentMold();
		Play.Do("click Slot6", "wait 1", "drag slotMolds Slot6", "wait 1");
		Assert.NotNull(Slot(6).getMineral());
		// A mold dragged onto an empty Slot12 cannot be filled, so the slot stays empty and the
		// same mold stays current in the launcher.
		Play.Do("drag slotMolds Slot12", "wait 1");
		Assert.True(Slot(12).isEmpty());
		Assert.Same(first, Board.slotMolds.getCurrentMold());
		Board.slotMolds.init(new[] { 3, 0, 1 });
		// The assertions expect the gem to take nature 1 from the minerals and to use up the
		// minerals on both Slot6 and Slot7.
		Play.Do("click Slot7", "wait 1", "drag slotMolds Slot0", "wait 2");
		Assert.Equal(1, Slot(0).getGem().getNature());
		Assert.True(Slot(6).isEmpty() && Slot(7).isEmpty());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AMouldDraggedOntoABottomRowSlotUnderACustomerLandsThere()
	{
		CustomersTests.Day(3, 5);
		Molt mould = Board.slotMolds.getCurrentMold();
		// Slot23 and Slot17 are filled in the column above Slot29 before the mold is dragged onto
		// the bottom-row slot.
		Play.Do("click Slot23", "wait 1", "click Slot17", "wait 1", "drag slotMolds Slot29", "wait 2");
		Assert.Same(mould, Slot(29).getMolt());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AWaterDropCoolsABurntSlotAndAFrozenSlotRefusesMinerals()
	{
		AtBoard(0);
		// Every slot is burnt for 9 turns, and the single water drop must cool exactly one of
		// them, leaving 29.
		for (int i = 0; i < 30; i++) Slot(i).setBurn(9, false);
		Board.addWaterDrop();
		Play.Do("wait 2");
		Assert.Equal(29, Enumerable.Range(0, 30).Count(i => Slot(i).isBurnt()));
		// The burns are cleared first so that only the freeze can refuse the click. Single
		// requires exactly one frozen slot.
		Board.deburnAllSlots();
		Board.freezeRandomSlot();
		Slot frozen = Enumerable.Range(0, 30).Select(Slot).Single(s => s.isFrozen());
		int turn = Game.Instance.session.getNbTurn();
		Play.Do("click " + frozen.name, "wait 1");
		Assert.True(frozen.isEmpty());
		Assert.Equal(turn, Game.Instance.session.getNbTurn());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ALegendaryRecipeMakesALegendaryWeaponOtherNaturesDoNot()
	{
		// recipe 8 of LegendaryWeaponsData: a stick of bronze, steel and silver handles
		Weapon weapon = Fuse(new[] { H, H, H }, new short[] { 1, 2, 3 });
		Assert.Equal(8, weapon.getLegendaryId());
		Assert.Equal(LanguageManager.Instance.getStringArray("legendary_weapons_names[]", 8), weapon.getName());
		// The same three handles with all natures at 1 match no recipe.
		Assert.False(Fuse(new[] { H, H, H }, new short[] { 1, 1, 1 }).isLegendary());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AGemBesideAMoldGoesOntoTheWeaponWithItsMagic()
	{
		Weapon weapon = Fuse(new[] { B, B, H }, new short[] { 1, 1, 1 }, () =>
		{
			Gem gem = Object.Instantiate(Board.gemPrefab) as Gem;
			gem.setNature(2);
			gem.addMagic(1);
			// The gem sits on Slot3, beside the last mold's Slot2, and is placed before that mold
			// lands so the fused weapon picks it up.
			Slot(3).addElementDirect(gem.transform);
		});
		Assert.Equal(2, weapon.getGem());
		Assert.Equal(1, weapon.getMagic());
		Assert.True(Slot(3).isEmpty());
		Assert.Empty(Engine.Errors);
	}

	/// <summary>A saved boss day with the hobbit (6) waiting for this many sausages, and a burnt Slot3.</summary>
	static Npc HobbitDay(int sausages)
	{
		// sQte sets how many sausages the hobbit still wants, and the burnt Slot3 is where a
		// sausage appears.
		CustomersTests.Day(3, "{\"id\":6,\"pos\":0,\"wId\":0,\"wNat\":0,\"wMagic\":0,\"wGem\":0,\"nbTurn\":30,\"sQte\":" + sausages + "}");
		Slot(3).setBurn(2, false);
		return GameHost.Find("Npc6(Clone)").GetComponent<Npc>();
	}

	[Fact]
	public void OnTheHobbitDayABurntSlotGrowsASausageThatFeedsTheHobbit()
	{
		Npc hobbit = HobbitDay(2);
		// "wait 4" gives the burnt slot time to produce a sausage. Feeding one lowers the wanted
		// count from 2 to 1.
		Play.Do("wait 4", "drag sausagePrefab(Clone) Npc6(Clone)", "wait 1");
		Assert.Equal(1, hobbit.getBubbleWeapon().getQte());
		Assert.True(Slot(3).isEmpty());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ASausageDroppedOffTheHobbitGoesBackAndTheLastOneSendsTheHobbitAway()
	{
		Npc hobbit = HobbitDay(1);
		// A sausage dropped on Slot5 does not feed the hobbit, so the count stays at 1 and the
		// sausage returns to Slot3. Feeding it afterwards removes the hobbit from the scene.
		Play.Do("wait 4", "drag sausagePrefab(Clone) Slot5", "wait 1");
		Assert.Equal(1, hobbit.getBubbleWeapon().getQte());
		Assert.NotNull(Slot(3).getElement().GetComponent<Sausage>());
		Play.Do("drag sausagePrefab(Clone) Npc6(Clone)", "wait 3");
		Assert.Null(GameHost.Find("Npc6(Clone)"));
		Assert.Empty(Engine.Errors);
	}
}
