using System.Linq;
using UnityEngine;
using Xunit;

// Spawning (job C3): waves read from the spawn table, monsters out of the pool at the spawn
// points, the next wave once the last is cleared. The level's code starts the spawner's
// routines by name, as Unity allows.
public class XmSpawnTests : XmSceneTest
{
    readonly Vector3[] points = { new Vector3(-10f, 0f, 10f), new Vector3(0f, 0f, 15f), new Vector3(10f, 0f, 10f) };
    readonly xmSpawnManagerbase spawner;

    public XmSpawnTests()
    {
        foreach (Vector3 p in points)
        {
            var point = new GameObject("SpawnPoint");
            point.tag = "SpawnPosition";
            point.transform.position = p;
        }
        spawner = new GameObject("Spawner").AddComponent<xmSpawnManagerbase>();
    }

    [Fact]
    public void AWaveSpawnsAtTheSpawnPointsAndTheNextComesWhenItIsCleared()
    {
        spawner.StartCoroutine("StartWaveAll");
        spawner.StartCoroutine("CheckLevelEnd");
        Engine.Run(0.2f);
        Assert.Equal(4, manager.m_currentMstList.Count);
        Assert.All(manager.m_currentMstList, m => Assert.Contains(m.transform.position, points));
        Assert.Equal(3, manager.m_currentMstList.Count(m => m.name.StartsWith("MonsterNormal0")));
        foreach (xmMstBase m in manager.m_currentMstList.ToArray())
            manager.GetDamagedAction(m.gameObject)(100, 0);
        Assert.Empty(manager.m_currentMstList);
        Engine.Run(5.2f);
        Assert.Equal(2, xmGameSettings.m_currentGameWave);
        Assert.Equal(6, manager.m_currentMstList.Count);
        // Wave two's six use every spawn point, the first of the list too.
        Assert.Equal(points.Length, manager.m_currentMstList.Select(m => m.transform.position).Distinct().Count());
    }

    [Fact]
    public void OneByOneSpawnsAMonsterASecond()
    {
        spawner.StartCoroutine("StartWaveOneByOne");
        Engine.Run(0.1f);
        Assert.Single(manager.m_currentMstList);
        Engine.Run(2f);
        Assert.Equal(3, manager.m_currentMstList.Count);

        // A map with a single spawn point: the monsters come out there.
        spawner.StopAllCoroutines();
        GameObject[] found = GameObject.FindGameObjectsWithTag("SpawnPosition");
        found[1].SetActive(false);
        found[2].SetActive(false);
        new GameObject("Spawner").AddComponent<xmSpawnManagerbase>().StartCoroutine("StartWaveOneByOne");
        Engine.Run(0.1f);
        Assert.Equal(found[0].transform.position, manager.m_currentMstList[3].transform.position);
    }

    [Fact]
    public void ACrowdGathersAtOnePointAndAMissingKindIsLogged()
    {
        spawner.SpawnMstCrowd(3, new Vector3(5f, 0f, 5f), (EnemyType)1);
        Assert.Equal(3, manager.m_currentMstList.Count);
        Assert.All(manager.m_currentMstList, m => Assert.Equal(new Vector3(5f, 0f, 5f), m.transform.position));
        spawner.SpawnMst(0, 7);
        Assert.Contains("can't get the monter7", Engine.Output);
        Assert.Equal(3, manager.m_currentMstList.Count);
    }
}
