using UnityEngine;
using System;

public class Blood : MonoBehaviour {
    private int middleBloodTypesCount = 0;

    private const String IS_BLEEDING_KEY = "IsBleeding";

    public Animator[] bloodTypes = new Animator[6];

    // Use this for initialization
    void Start ()
    {
        // The first half of the array holds left-facing effects, the rest right-facing. With 6
        // entries the middle is 3.
        middleBloodTypesCount = bloodTypes.Length / 2;
        DisableAllAnimation();
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    private void DisableAllAnimation()
    {
        if(bloodTypes == null || bloodTypes.Length == 0)
        {
            return;
        }

        foreach(var blood in bloodTypes)
        {
            blood.gameObject.SetActive(false);
        }
    }

    public void ShowBlood(bool facingLeft)
    {
        if (bloodTypes == null || bloodTypes.Length == 0)
        {
            return;
        }

        int indexOfBlood = 0;
        if (facingLeft)
        {
            // The int max is exclusive, so the left side uses indices 0 up to middle − 1. With 6
            // entries that is 0, 1 or 2.
            indexOfBlood = UnityEngine.Random.Range(0, middleBloodTypesCount);
        }
        else
        {
            indexOfBlood = UnityEngine.Random.Range(middleBloodTypesCount, bloodTypes.Length);
        }

        // Never true, because Range stays below Length. Index 0 is returned when middle is 1 or
        // less.
        if(bloodTypes.Length < indexOfBlood)
        {
            throw new ArgumentOutOfRangeException(String.Format("Bloodtype {0} not found. Item: {1}", indexOfBlood, this.gameObject.name));
        }
        bloodTypes[indexOfBlood].gameObject.SetActive(true);
        // Rebind restarts the animator so a shown splash plays again from the start.
        bloodTypes[indexOfBlood].Rebind();
    }

}
