/*
 * Drives a bat that waits for the player to enter its trigger, plays an idle clip, then dives in a
 * straight line toward where the player was. When CDetectedCollision reports ground contact,
 * DetectedGround switches it to horizontal movement near the ground. Each frame's movement scales
 * by the milliseconds since the previous frame, tracked in starttimer. hit() knocks the body one
 * unit away from the hit's x and destroys the object once hitpoint reaches zero.
 */
using UnityEngine;

public class CEnemyBat : InterfaceNonePlayer {

	/// <summary>
	/// Picks state 3 movement: MoveTowards chases the player horizontally, Lerp drifts left with a
	/// sine bob.
	/// </summary>
	public enum MoveType {
		MoveTowards,
		Lerp
	}

	public GameObject effect;
	public MoveType Type;
	
	private Transform body;
	private Transform player;

	private long currenttimer;
	private long starttimer;
	private Vector3 targetpos;

	private Animator _animator;

	/// <summary>
	/// delta is the bob's sine phase; pos_y is the baseline set on landing.
	/// </summary>
	private float delta = 0.0f;
	private float pos_y = 0.0f;
	/// <summary>
	/// 1 moves left along Vector3.left, -1 moves right.
	/// </summary>
	private int dir = 1;

	private bool isHit = false;
	private int hitpoint = 0;
	private Color colors;

	// Use this for initialization
	void Start () {
		body = transform.FindChild("Body");

		_animator = body.GetComponent<Animator>();

		starttimer = System.DateTime.Now.Ticks / 10000;

		hitpoint = maxhitpoint;

		colors = new Color(1f, 1f, 1f, 1f);
	}
	
	// Update is called once per frame
	void Update () {
		if( !CPlayerData.Instance.ispause)
		{
			if( state == 1)
			{
				double timecount = _animator.GetTime();
				// The dive leaves once _animator.GetTime() reaches 1.0; its direction is fixed
				// here and never re-aimed.
				if (timecount >= 1.0)
				{
					state = 2;

					direction = player.position - body.position;
					direction.Normalize();

					_animator.Play("Bat_Attack");

					// flip
					if(body.position.x-player.position.x >= 0){
						Quaternion euler = Quaternion.identity;
						body.localRotation = euler;
					}
					if( body.position.x-player.position.x < 0){
						Quaternion euler = Quaternion.identity;
						euler.eulerAngles = new Vector3(0,180,0);
						body.localRotation = euler;
					}
				}
				
			}
			else if (state == 2)
			{
				// 16 ms since the last frame with movespeed 1 moves 0.048 units.
				body.position += direction * ((System.DateTime.Now.Ticks / 10000- starttimer) * 0.003f * movespeed);
			}
			else if( state == 3)
			{
				if( Type == MoveType.MoveTowards)
				{
					// Horizontal motion.
					body.position += Vector3.left * (System.DateTime.Now.Ticks / 10000- starttimer) * 0.002f * movespeed * dir;

					// dir flips only once the bat passes the player, turning it back toward them.
					if( dir == -1){
						if( body.position.x-player.position.x >= 0){
							Quaternion euler = Quaternion.identity;
							body.localRotation = euler;
							dir = 1;
						}
					}
					else if( dir == 1){
						if( body.position.x-player.position.x< 0){
							Quaternion euler = Quaternion.identity;
							euler.eulerAngles = new Vector3(0,180,0);
							body.localRotation = euler;
							dir = -1;
						}
					}
				}
				else
				{
					delta = delta + ((System.DateTime.Now.Ticks / 10000- starttimer) * 0.002f * movespeed);

					float bob_y = Mathf.Sin(delta) * 0.3f;

					body.position = new Vector3(
						body.position.x  - (System.DateTime.Now.Ticks / 10000- starttimer) * 0.002f * movespeed,
						pos_y + bob_y,
						body.position.z);
				}

			}
			else if(isHit)
			{
				if(colors.r > 0.0f)
				{
					colors.r -= 0.3f;
					colors.g -= 0.3f;
					colors.b -= 0.3f;
				}
				else
				{
					isHit = false;

					colors.r = 1.0f;
					colors.g = 1.0f;
					colors.b = 1.0f;
				}
			}
			
		
		}
		// Refreshed even while paused, so paused time is not turned into movement.
		starttimer = System.DateTime.Now.Ticks / 10000;
	

	}
	
	public override void addBuff(int i){
		
	}
	
	public override void addDeBuff(int i){
		
	}

	public override void reset() 
	{
		body.localPosition = Vector3.zero;
	}

	public override void hit(int i, float x, float strangth, float r)
	{
		if( x-body.position.x > 0)
		{
			body.transform.position += Vector3.left;
		}
		else if( x-body.position.x < 0)
		{
			body.transform.position += Vector3.right;
		}

		hitpoint -= i;

		colors.r = 1.0f;
		colors.g = 1.0f;
		colors.b = 1.0f;

		GameObject eff = GameObject.Instantiate(effect);
		eff.transform.position = body.position;
		eff.SetActive(true);

		if(hitpoint <= 0) {
			Destroy(this.gameObject);
		}
	}

	public override int getHitPoint(){
		return hitpoint;
	}

	void OnTriggerStay(Collider collider){
		if( collider.tag.Equals("Player") ){
			
			// isActive makes activation happen once; later overlaps are ignored.
			if( !isActive) {

				isActive = true;

				state = 1;
				
				_animator.Play("Bat_Idle2");
				_animator.SetTime(0.0);
				
				player = collider.transform;
				
				targetpos = player.position;
				
				starttimer = System.DateTime.Now.Ticks / 10000;
				
			}
		}
	}

	public void DetectedGround() {
		state = 3;
		_animator.Play("Bat_Landing");
		// The bob baseline sits half a unit above the landing height.
		pos_y = body.position.y + 0.5f;
	}
}
