using System.Collections;
using UnityEngine;

// The other part of ChamChim: its start-up, which WaitActive runs.
public partial class ChamChim
{
    /// <summary>
    /// Marks the bound around the setup position, then moves towards the target when isFollow is
    /// set, or to random points inside the bound (allDelta each way) otherwise, without climbing
    /// while the probe above touches something. Ends when the enemy dies.
    /// </summary>
    IEnumerator Init()
    {
        isInit = true;
        rangeX = posInit.x;
        rangeY = posInit.y;
        Vector3 goal = transform.position;
        while (!isDie)
        {
            if (isFollow && target)
            {
                goal = target.position;
            }
            else if (Vector3.Distance(transform.position, goal) < 0.05f)
            {
                goal = new Vector3(rangeX + Random.Range(-allDelta, allDelta), rangeY + Random.Range(-allDelta, allDelta));
            }
            if (checkUp2 && checkUp2.vacham && goal.y > transform.position.y)
            {
                goal.y = transform.position.y;
            }
            transform.position = Vector3.MoveTowards(transform.position, goal, 2f * Time.deltaTime);
            yield return null;
        }
    }
}
