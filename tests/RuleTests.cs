/*
 * Each test loads a mission, advances it with scripted Run steps, then reads game state directly
 * or through Private for non-public fields. The steps within a test depend on each other, so their
 * order matters. Engaged reuses one tank across calls and leaves GlobalInfo.isStartlauch set to
 * whatever was passed last.
 */
using GlobalScripts;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules that the jobs rest on, where a fault would hide.</summary>
public class RuleTests {
	[Fact]
	public void ReloadsDrainToZeroAndHealthBelowZeroLoses () {
		Mission(2);
		Run("wait 0.9");
		// The fire button's fill is still above zero at 0.9 s and has reached zero by 1.1 s.
		Assert.True(gm.firebutton.fillAmount > 0);
		Run("wait 0.2");
		Assert.Equal(0, gm.firebutton.fillAmount);
		Run("wait 3.5");
		Assert.True(gm.firebutton1.fillAmount > 0);
		Run("wait 0.6");
		Assert.Equal(0, gm.firebutton1.fillAmount);
		Run("TankShoot");
		// One shot refills the button, and it has already dropped to about 0.967 when checked.
		Assert.Equal(0.967f, gm.firebutton.fillAmount, 3);
		// A slightly negative health value counts as a loss within two frames.
		Tank.mytankHealth = -0.05f;
		Run("frame", "frame");
		Assert.False(gm.mytank.activeSelf);
	}

	[Fact]
	public void HitsAfterDeathCountOnce () {
		Mission(2);
		AiTankBehaviour tank = Tagged("EnemyTank")[0].GetComponent<AiTankBehaviour>();
		tank.HealthFunc(100);
		tank.HealthFunc(100);
		// Two lethal hits leave childcount at 2, and the same holds for the soldier below.
		Assert.Equal(2, GameManager.childcount);
		Mission(1);
		CharacterController soldier = Tagged("character")[0].GetComponent<CharacterController>();
		soldier.HealthFunc(100);
		soldier.HealthFunc(27);
		Assert.Equal(2, GameManager.childcount);
		Assert.Equal(0, soldier.pd);
	}

	static bool Engaged (MonoBehaviour tank, float distance, bool widened = false) {
		GlobalInfo.isStartlauch = widened;
		// The tank keeps its direction from the origin and is placed at exactly this distance.
		tank.transform.position = tank.transform.position.normalized * distance;
		Run("frame");
		return Private<bool>(tank, "Isaitankshell");
	}

	[Fact]
	public void EngageRanges () {
		Mission(3);
		Run("skip");
		AiTankBehaviour still = Tagged("EnemyTank")[0].GetComponent<AiTankBehaviour>();
		MoveAiTank mover = Tagged("moveEnemyTank")[0].GetComponent<MoveAiTank>();
		// The still tank engages at 119 but not at 121, so its limit lies between them; the limits
		// are 130 for the mover, 250 and 200 once widened, and 100 and 150 after damage.
		Assert.True(Engaged(still, 119) && !Engaged(still, 121));
		Assert.True(Engaged(mover, 129) && !Engaged(mover, 131));
		Assert.True(Engaged(still, 249, true) && !Engaged(still, 251, true));
		Assert.True(Engaged(mover, 199, true) && !Engaged(mover, 201, true));
		// A damaged tank widens the range of all from the next frame; the stationary ones update first.
		mover.HealthFunc(10);
		Assert.True(Engaged(mover, 99) && !Engaged(mover, 101));
		still.HealthFunc(10);
		Assert.True(Engaged(still, 149) && !Engaged(still, 151));
		Assert.True(GlobalInfo.isStartlauch);
	}
}
