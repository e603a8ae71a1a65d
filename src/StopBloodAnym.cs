/*
 * Turns off the IsBleeding flag on this object's Animator when Stop is called.
 */
using UnityEngine;

public class StopBloodAnym : MonoBehaviour {

    public StopBloodAnym()
    {
    }

    public void Stop()
    {
        GetComponent<Animator>().SetBool("IsBleeding", false);
    }

}
