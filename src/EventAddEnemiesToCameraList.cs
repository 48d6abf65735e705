using UnityEngine;
public class EventAddEnemiesToCameraList : EventBase
{
    [SerializeField] EnemyBaseManager[] enemies;

    public override void Trigger() // this method will be excecuted when the main script (EventManager) calls it 
    {
        // Each Trigger appends again, so repeat triggers add duplicates.
        for (int i = 0; i < enemies.Length; i++)
        {
            CameraScript.instance.enemiesInLevel.Add(enemies[i]);
        }
        NextInLine();
    }
}
