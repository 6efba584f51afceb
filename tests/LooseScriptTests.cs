/*
 * Checks two scripts outside the demos: the enemy spawner's respawn timing, and a bullet's
 * collision print against a wall and a player tagged Player.
 */
using UnityEngine;
using Xunit;

public class LooseScriptTests : Play
{
    [Fact]
    public void SpawnerKeepsAnEnemyAtEachOriginRespawningFourSecondsAfterADeath()
    {
        Load(2);
        for (int i = 1; i <= 4; i++)
            Assert.Equal(Find("Enemy_Origin_pt" + i).transform.position, Find($"Enemy{i}(Clone)").transform.position);
        // A destroyed enemy is still gone at 3.9 s and back at its origin by 4.1 s.
        Object.Destroy(Find("Enemy2(Clone)"));
        Host.Run(3.9f);
        Assert.False(Find("Enemy2(Clone)"));
        Host.Run(0.2f);
        Assert.Equal(Find("Enemy_Origin_pt2").transform.position, Find("Enemy2(Clone)").transform.position);
    }

    [Fact]
    public void BulletPrintsPlayerOnlyWhenItRunsIntoThePlayer()
    {
        Host.Load(0);
        new GameObject("Wall").AddComponent<Collider>().transform.position = new Vector3(0, 0, 2);
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Collider>().transform.position = new Vector3(0, 0, 5);
        var shot = new GameObject("Bullet");
        shot.AddComponent<bullet>();
        shot.AddComponent<Collider>().size = new Vector3(0.1f, 0.1f, 0.1f);
        // At 20 units per second the bullet passes the wall at z 2 first without printing, then
        // meets the player at z 5 between 0.2 and 0.3 s.
        shot.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
        Host.Run(0.2f);
        Assert.DoesNotContain("player", Printed);
        Host.Run(0.1f);
        Assert.Contains("player\n", Printed.Replace("\r", ""));
    }
}
