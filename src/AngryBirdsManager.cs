/*
 * Once the saved collected-items list contains 10, enables the bird enemies one at a time. A bird
 * is switched on when it is waiting, is not yet in activeBirds, and more than one second has
 * passed since the last one.
 */
using System.Collections.Generic;
using UnityEngine;

public class AngryBirdsManager : EventBase
{
  public List<AngryBirdEnemy> activeBirds = new List<AngryBirdEnemy>();
  public AngryBirdEnemy[] angryBirds;
  private bool spawnMoreBirds;
  private float delay = 0f;

  void Update()
  {
    if(SaveManager.instance.collectedItems.Contains(10))
    {
      delay += Time.deltaTime;

      for (int i = 0; i < angryBirds.Length; i++)
      {        
        if (angryBirds[i].myState == AngryBirdEnemy.BirdStates.waiting && delay > 1f)
        {
          if (!activeBirds.Contains(angryBirds[i]))
          {
            angryBirds[i].gameObject.SetActive(true);
            // Resetting delay here means at most one bird is enabled per frame, and each later one
            // needs another second.
            delay = 0;
            activeBirds.Add(angryBirds[i]);
          }
        }
      }
    }
  }

  public override void Trigger()
  {
    NextInLine();
  }
}
