/*
 * Moves a pooled projectile from a firing building toward a target building and applies its damage
 * on arrival. Start hides the mesh and stops its particles, so the object stays idle until ShootMe
 * records the shooter, the target and the start point and turns them back on. Update runs only
 * while the mesh is enabled, which doubles as the in-flight flag. On a hit, a plain bullet plays
 * its hit effect and damages only the target, while a rocket spawns an explosion, damages the
 * target and splashes nearby buildings. After a hit, or when the target is gone, the bullet hides
 * and returns to its start point for reuse.
 */
using UnityEngine;

public class bullet : MonoBehaviour
{
	[SerializeField]
	public bool RocketMode;

	[SerializeField]
	public BLD Target;

	[SerializeField]
	public int BulletSpeed = 60;

	[SerializeField]
	public int DMGCNTR = 15;

	[SerializeField]
	public int DMGSPLASH = 5;

	[SerializeField]
	public BLD asBLD;

	/// <summary>
	/// Per-bullet random offset added to the aim point, so that shots spread up to 2 units sideways
	/// and 0 to 3 units upward around the target's first child.
	/// </summary>
	private Vector3 RandOffset;

	[SerializeField]
	public MeshRenderer myself;

	[SerializeField]
	public ParticleSystem[] MyFX;

	[SerializeField]
	public H_FX BulletHitFX;

	[SerializeField]
	public H_FX ShootFx1;

	[SerializeField]
	public H_FX ShootFx2;

	/// <summary>
	/// Point recorded by ShootMe, where the bullet is parked again after each hit or lost target.
	/// </summary>
	private Vector3 wasStartPos;

	private void Start()
	{
		// Projectiles fired from a planet whose ID is 11 have their hit effect moved to layer 20.
		if (this.asBLD != null && this.asBLD.MyTerra.ID == 11 && this.BulletHitFX != null)
		{
			USER_UI.singletone.SetChildsLayer(this.BulletHitFX.transform, 20);
		}
		this.myself = base.GetComponent<MeshRenderer>();
		this.myself.enabled = false;
		for (int i = 0; i < this.MyFX.Length; i++)
		{
			this.MyFX[i].enableEmission = false;
		}
		this.RandOffset = new Vector3(Random.Range(-2f, 2f), Random.Range(0f, 3f), Random.Range(-2f, 2f));
	}

	/// <summary>
	/// Sets position before enabling the mesh, so that Update's first step measures from the new
	/// start point and not from where the bullet was last parked.
	/// </summary>
	public void ShootMe(BLD _asBld, BLD _Target, Vector3 StartCoord)
	{
		if (this.ShootFx1 != null)
		{
			this.ShootFx1.PlayFX(0.01f);
		}
		if (this.ShootFx2 != null)
		{
			this.ShootFx2.PlayFX(0.01f);
		}
		this.asBLD = _asBld;
		base.transform.position = (this.wasStartPos = StartCoord);
		this.myself.enabled = true;
		this.Target = _Target;
		for (int i = 0; i < this.MyFX.Length; i++)
		{
			this.MyFX[i].enableEmission = true;
		}
	}

	private void Update()
	{
		if (this.myself.enabled)
		{
			if (this.Target != null)
			{
				// Two movement steps per frame. With BulletSpeed 60 at 60 frames per second, each
				// step covers 1 unit and each frame covers 2.
				for (int i = 0; i < 2; i++)
				{
					// The vector runs from the aim point to the bullet. Its squared length is
					// saved so that the distance after the step can be compared with it.
					Vector3 vector = base.transform.position - this.Target.transform.GetChild(0).position - this.RandOffset;
					float sqrMagnitude = vector.sqrMagnitude;
					if (this.RocketMode)
					{
						// Rockets turn only part of the way toward the aim point each frame, so
						// they fly curved paths, while plain bullets face it straight away.
						base.transform.rotation = Quaternion.Lerp(base.transform.rotation, Quaternion.LookRotation(vector), 0.7f * Time.deltaTime);
					}
					else
					{
						base.transform.rotation = Quaternion.LookRotation(vector);
					}
					// Plain bullets step in world space, straight toward the aim point. Rockets step
					// in their own space, which their slow turn above is set for.
					base.transform.Translate(-base.transform.forward * this.BulletSpeed * Time.deltaTime, this.RocketMode ? Space.Self : Space.World);
					vector = base.transform.position - this.Target.transform.GetChild(0).position - this.RandOffset;
					// A hit is counted only when a step increases the distance, meaning the bullet
					// has passed the aim point.
					if (vector.sqrMagnitude > sqrMagnitude)
					{
						// A rocket must also be within sqrt(20), about 4.47 units, of the aim
						// point. A rocket that overshoots farther away keeps steering back instead
						// of hitting.
						if (!this.RocketMode || (this.RocketMode && vector.sqrMagnitude < 20f))
						{
							this.myself.enabled = false;
							for (int j = 0; j < this.MyFX.Length; j++)
							{
								this.MyFX[j].enableEmission = false;
							}
							if (this.RocketMode)
							{
								// The explosion is chosen by damage value: any value other than 5
								// uses the third explosion prefab, and exactly 5 picks the first
								// or second prefab at random. Each explosion is destroyed after 5
								// seconds and is moved to layer 20 if the bullet is on that layer.
								if (this.DMGCNTR != 5)
								{
									GameObject explosion = Object.Instantiate<GameObject>(USER_UI.singletone.ExplosionPref3, base.transform.position, H.ZeroAngle);
									if (base.gameObject.layer == 20)
									{
										explosion.layer = 20;
										USER_UI.singletone.SetChildsLayer(explosion.transform, 20);
									}
									Object.Destroy(explosion, 5f);
								}
								else
								{
									if (Random.value > 0.5f)
									{
										GameObject explosion = Object.Instantiate<GameObject>(USER_UI.singletone.ExplosionPref1, base.transform.position, H.ZeroAngle);
										if (base.gameObject.layer == 20)
										{
											explosion.layer = 20;
											USER_UI.singletone.SetChildsLayer(explosion.transform, 20);
										}
										Object.Destroy(explosion, 5f);
									}
									else
									{
										GameObject explosion = Object.Instantiate<GameObject>(USER_UI.singletone.ExplosionPref2, base.transform.position, H.ZeroAngle);
										if (base.gameObject.layer == 20)
										{
											explosion.layer = 20;
											USER_UI.singletone.SetChildsLayer(explosion.transform, 20);
										}
										Object.Destroy(explosion, 5f);
									}
								}
								this.Target.HP -= this.DMGCNTR;
								// Splash damage applies only to buildings on the target's planet
								// whose BuildID is between 99 and 102, and only if they are closer
								// than sqrt(200), about 14.1 units. The target itself, if it is in
								// that range, takes both hits.
								for (int k = this.Target.MyTerra.AllBlds.Length - 1; k >= 0; k--)
								{
									if (this.Target.MyTerra.AllBlds[k] != null && this.Target.MyTerra.AllBlds[k].BuildID >= 99 && this.Target.MyTerra.AllBlds[k].BuildID <= 102)
									{
										if ((base.transform.position - this.Target.MyTerra.AllBlds[k].transform.position).sqrMagnitude < 200f)
										{
											this.Target.MyTerra.AllBlds[k].HP -= this.DMGSPLASH;
										}
									}
								}
							}
							else
							{
								this.BulletHitFX.transform.position = base.transform.position;
								this.BulletHitFX.PlayFX(0.01f);
								this.Target.HP -= this.DMGCNTR;
							}
							// Parking the bullet back at its start point makes it ready to be
							// fired again.
							base.transform.position = this.wasStartPos;
						}
					}
				}
			}
			else
			{
				// The target is gone. If the firing building is also gone, the bullet, its hit
				// effect and its particle systems are destroyed. Otherwise the bullet is only
				// hidden and parked.
				if (this.asBLD == null)
				{
					Object.Destroy(this.BulletHitFX);
					for (int i = 0; i < this.MyFX.Length; i++)
					{
						Object.Destroy(this.MyFX[i]);
					}
					Object.Destroy(base.gameObject);
				}
				this.myself.enabled = false;
				for (int i = 0; i < this.MyFX.Length; i++)
				{
					this.MyFX[i].enableEmission = false;
				}
				base.transform.position = this.wasStartPos;
			}
		}
	}
}
