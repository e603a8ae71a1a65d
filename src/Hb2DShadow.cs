/*
 * Keeps a shadow under its parent: x and z follow the parent each frame, y sits at the last ground
 * height found, and the scale shrinks as that ground lies farther below the parent. Two ground
 * circles are tested each frame, groundCheck and groundCheckOnFly. While neither touches ground,
 * the flying probe steps down 1 unit per 0.5 s. Once it finds ground, its height is taken after a
 * further 0.5 s and it is moved back under the parent.
 */
using UnityEngine;
using System.Collections;

public class Hb2DShadow : MonoBehaviour
{
	public LayerMask whatIsGround;
	public Transform groundCheck;
	public Transform groundCheckOnFly;
    public bool isOnTheGround;
    public float maxShadowDistance = 20;
    /// <summary>
    /// Radius used by both OverlapCircle probes.
    /// </summary>
    float groundRadius = 0.2f;

	float _newYLocation;
	bool _onceGrounded;
	bool _isGround;
	bool _isGroundFall;
	bool _isProbing;
    Vector3 _calculatedMaxLocation;
	Vector3 _originalScale;
	GameObject _parent;


	// Use this for initialization
	void Start ()
	{
		// The shadow must be a child; its parent is the object it follows.
		_parent = transform.parent.gameObject;
		_originalScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update ()
	{
        _isGround = Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGround);
        _isGroundFall = Physics2D.OverlapCircle(groundCheckOnFly.position, groundRadius, whatIsGround);
		if (_isGroundFall)
		{
			_onceGrounded = true;
		}

		UpdateYLocation();
   
		transform.position = new Vector3 (_parent.transform.position.x, _newYLocation, _parent.transform.position.z);
	}

    IEnumerator DoSomethingInAWhile(float sec, System.Action<float> onComplete)
    {
        yield return new WaitForSeconds(sec);
        // The callback is skipped if the shadow counts as grounded when the wait ends.
        if (!isOnTheGround)
        {
            onComplete(sec);
        }
    }

	void UpdateYLocation()
	{
		// Lowest point counted, maxShadowDistance below the parent.
		_calculatedMaxLocation = _parent.transform.position - new Vector3(0, maxShadowDistance, 0);
		//Вышел из зоны коллайдера
		
		if (!_isGround && !_isGroundFall && !_isProbing)
		{
		    // While no ground is found, one 0.5 s coroutine at a time runs; each callback that
		    // fires moves the probe down by 1 unit.
		    _isProbing = true;
		    StartCoroutine(DoSomethingInAWhile(0.5f, delegate(float value)
		    {
		        _isProbing = false;
		        isOnTheGround = false;
                groundCheckOnFly.transform.Translate(Vector3.down*1f);
		    }));
		}

        if (_isGroundFall && !_isGround)
        {
            if (!isOnTheGround)
            {
                StartCoroutine(DoSomethingInAWhile(0.5f, delegate(float value)
                {
                    _newYLocation = groundCheckOnFly.position.y;
                    // The probe goes back under the parent, as on the ground below.
                    groundCheckOnFly.localPosition = new Vector3(groundCheck.localPosition.x, -0.2f, groundCheck.localPosition.y);
                    isOnTheGround = true;
                }));
            }
        }
        else if (_isGround)
        {
            // Main probe on ground: the height is taken at once, with no delay.
            _newYLocation = groundCheckOnFly.position.y;
            groundCheckOnFly.localPosition = new Vector3(groundCheck.localPosition.x, -0.2f, groundCheck.localPosition.y);
            _isGroundFall = Physics2D.OverlapCircle(groundCheckOnFly.position, groundRadius, whatIsGround);
        }
      
		// Example: parent at y 10, maxShadowDistance 20, ground at y 0 gives a lowest point of -10
		// and a scale of abs(0 - (-10)) / 20 = 0.5; ground level with the parent gives 1.
		float scale = Mathf.Abs(_newYLocation - _calculatedMaxLocation.y) / maxShadowDistance;
  
		transform.localScale = new Vector3 (_originalScale.x * scale, _originalScale.y * scale, 1);
	}

	public void HideShadow()
	{
		gameObject.SetActive(false);
	}
}
