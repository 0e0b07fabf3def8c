/*
 * Runs an enemy turret that picks a player building, turns to face it and fires a pair of pooled
 * projectiles. It flies those projectiles, checks their hits and applies damage itself each frame.
 * Start finds the owning Enemy up to three levels above and detaches the projectiles and their hit
 * effects. Each projectile shares its index with its hit effect and random offset, so both arrays
 * need at least two entries. Active shields on the target's terrain can catch projectiles, paying
 * for it from their Tov[5] stock.
 */
using UnityEngine;

public class ShootPointEnemy : MonoBehaviour {
	public BLD Target;
	private float Scantimer;
	public Transform HeadRot;
	public Transform DULO;
	private float ShootOffset;
	public H_FX ShootFx1;
	public H_FX ShootFx2;
	/// <summary>
	/// Units per second per step; Update moves each bullet twice per frame, so the effective speed
	/// is 130.
	/// </summary>
	int BulletSpeed = 65;
	public GameObject[] Bullet;
	public H_FX[] BulletHitFX;
	private Vector3 NextRandOffset;
	public float reloadtime=1f;
	private float reload;
	public float SecondaryReload = 1f;
	public int OBOJMA;
	private int Oboj;
	private Vector3[] RandOffset = new Vector3[2];

	private Enemy MyEnem;

	void Start () {
		
		// distant enemy hack
		if ((transform.position - transform.forward*200).x > 700) {
			gameObject.layer = 20;
			USER_UI.singletone.SetChildsLayer (transform, 20);
		}



		
		// Checks parent, grandparent and great-grandparent in turn. Update dereferences MyEnem
		// without a check, so one of them must carry an Enemy.
		if(transform.parent.GetComponent<Enemy>()!=null)
			MyEnem=transform.parent.GetComponent<Enemy>();
		else if(transform.parent.parent.GetComponent<Enemy>()!=null)
			MyEnem=transform.parent.parent.GetComponent<Enemy>();
		else if(transform.parent.parent.parent.GetComponent<Enemy>()!=null)
			MyEnem=transform.parent.parent.parent.GetComponent<Enemy>();
		
		
		// Bullets start hidden and, like their hit effects, are unparented so they fly in world
		// space; OnDestroy removes them one second later.
		for(int a=0; a<Bullet.Length; a++){
			Bullet [a].SetActive (false);
			Bullet [a].transform.parent=null;
			BulletHitFX[a].transform.parent=null;
		}
		
		NextRandOffset = new Vector3 (Random.Range (-5.2f, 5.2f), Random.Range (0.8f, 1.2f), Random.Range (-5.2f, 5.2f));
	}

	void OnDestroy(){
		for(int a=0; a<Bullet.Length; a++){
			if (Bullet [a] != null)
				Destroy (Bullet [a], 1f);
		}
		
		for(int a=0; a<BulletHitFX.Length; a++){
			if (BulletHitFX [a] != null)
				Destroy (BulletHitFX [a].gameObject, 1f);
		}
	}


	void Update () {
		Scantimer -= Time.deltaTime;
		if (Scantimer <= 0f) {
			if(Target==null || Target.HP<=0){
				// Scans once per second, and only while the owning Enemy has a building.
				if (MyEnem.asBLD != null) {
					Scantimer=1f;
					Target=null;
					
					
					float mindist=4000f;
					bool found=false;
					// Terrain slots scanned: in simulation only slot 2, otherwise slots 0 to 3.
					for(int T=0; T<5; T++){
						if((USER_UI.SIMULATION && T==2) || (!USER_UI.SIMULATION && T!=4)){
							for(int i=0; i<USER_UI.singletone.TerraFuncLink[T].AllBlds.Length; i++){
								
								if(USER_UI.singletone.TerraFuncLink[T].AllBldsBOOL[i]){
									BLD SandA=USER_UI.singletone.TerraFuncLink[T].AllBlds[i];
									
									// A candidate needs HP from 1 to 7770, must pass a 50% coin
									// toss, must not be a ruin and must have BuildIt -1. BuildID
									// 99 to 102, the range ShootPoint targets, is skipped.
									if(SandA.HP>0 && SandA.HP<=7770 && Random.value>0.5f && !SandA.isRuin && SandA.BuildIt==-1){
										if(SandA.BuildID<99 || SandA.BuildID>102){
											if(!SandA.Storage){
												
												// mindist 4000 is a squared distance, about 63
												// units.
												float dist=(transform.position-SandA.transform.position).sqrMagnitude;
												if(dist<mindist){
													mindist=dist;
													Target=SandA;
													found=true;
													// Takes the first candidate within range in the
													// current terrain, and found stops the later
													// terrains from being scanned, so terrain order wins
													// over distance.
													break;
												}
											}
										}
									}
								}
							}
							
							if(found){
								break;
							}
						}
						
						
						
					}
				}
			}
		}
		
		if (reload > 0f) {
			// Reload only counts down while the owning building still has HP.
			if (MyEnem.asBLD.HP > 0)
				reload -= Time.deltaTime;
		}
		
		
		if (Target != null) {
			Vector3 ldir = (Target.transform.position - NextRandOffset) - HeadRot.position;
			float sm = Vector3.Angle (ldir, -HeadRot.forward);
			HeadRot.rotation = Quaternion.Lerp (HeadRot.rotation, Quaternion.LookRotation (HeadRot.position - (Target.transform.position - NextRandOffset)), 7.5f * Time.deltaTime);
			
			
			// Fires only within 1 degree of the aim line.
			if (sm < 1f) {
				if(reload<=0f){
					reload=reloadtime;
					if(OBOJMA!=0){
						Oboj++;
						if(Oboj==OBOJMA){
							Oboj=0;
							reload=SecondaryReload+Random.Range(0f,0.1f);
						}
					}
					
					ShootFx1.PlayFX (0.01f);
					ShootFx2.PlayFX (0.01f);
					if(Bullet.Length>0){
						RandOffset [0]=NextRandOffset;
						// The second bullet's offset is jittered from the first by up to 0.5
						// sideways and 0.2 vertically, so the pair spreads.
						RandOffset [1]=NextRandOffset+new Vector3(Random.Range(-0.5f,0.5f),Random.Range(0.2f,-0.2f),Random.Range(-0.5f,0.5f));
						Bullet [0].transform.position = ShootFx1.transform.position;
						Bullet [1].transform.position = ShootFx2.transform.position;
						Bullet [0].transform.rotation = Quaternion.LookRotation (Bullet [0].transform.position - Target.transform.position + RandOffset [0]);
						Bullet [1].transform.rotation = Quaternion.LookRotation (Bullet [1].transform.position - Target.transform.position + RandOffset [1]);
						Bullet [0].SetActive (true);
						Bullet [1].SetActive (true);
						ShootOffset = 0.2f + Random.Range (0f, 0.2f);
						// Sets the aim offset for the next volley; its y is negative, so
						// subtracting it lifts the next aim point by 0.8 to 2 units.
						NextRandOffset = new Vector3 (Random.Range (-3.2f, 3.2f), Random.Range (-0.8f, -2f), Random.Range (-3.2f, 3.2f));
					}
				}
			}
			
			
			
			
			
			
			
			
			// Two movement steps per frame halve how far a bullet can jump past its target in one
			// step.
			for(int ll=0; ll<2; ll++){
				for(int i=0; i<Bullet.Length; i++){
					if(Bullet[i].activeSelf){
						// Homing: each step the bullet faces away from its aim point and moves
						// along -forward, which carries it toward that point.
						Vector3 velocty = Bullet [i].transform.position - Target.transform.position + RandOffset [i];
						float distt = velocty.sqrMagnitude;
						
						Bullet [i].transform.rotation = Quaternion.LookRotation (velocty);
						Bullet [i].transform.Translate (-Bullet [i].transform.forward * (float)BulletSpeed * Time.deltaTime, Space.World);
						
						velocty = Bullet [i].transform.position - Target.transform.position + RandOffset [i];
						// A step that ends farther from the aim point than it started means the
						// bullet passed it; this counts as a hit for 1 or 2 HP at even odds.
						if (velocty.sqrMagnitude > distt) {
							Bullet [i].SetActive (false);
							BulletHitFX [i].transform.position = Bullet [i].transform.position;
							BulletHitFX [i].PlayFX (0.01f);
							if(Random.value>0.5f)
								Target.HP-=1;
							else
								Target.HP-=2;
						}
						
						// Checks the 30 shield slots of the target's terrain; a shield must be
						// awake and hold Tov[5] stock.
						for(int ii=0; ii<30; ii++){
							if(Target.MyTerra.AllShldBOOL[ii] && !Target.MyTerra.AllShld[ii].Sleep && Target.MyTerra.AllShld[ii].Tov[5] > 0){
								float disttt=(Bullet [i].transform.position-Target.MyTerra.AllShld[ii].transform.position).sqrMagnitude;
								// 387 is a squared distance, about 19.7 units.
								if(disttt<387f){								
									Target.MyTerra.AllShld[ii].Prod_INC_ICmoney++;
									// Counts absorbed bullets: every tenth one costs the shield
									// one unit of Tov[5], real and virtual.
									if(Target.MyTerra.AllShld[ii].Prod_INC_ICmoney>=10){
										Target.MyTerra.AllShld[ii].Prod_INC_ICmoney=0;
										Target.MyTerra.AllShld[ii].Tov [5]--;
										Target.MyTerra.AllShld[ii].TovVIRT [5]--;
										Target.MyTerra.AllShld[ii].RefreshStorageVis ();
									}
									Bullet [i].SetActive (false);
									BulletHitFX [i].transform.position = Bullet [i].transform.position;
									BulletHitFX [i].PlayFX (0.01f);
									
									// Reuses the first of the shield's first 15 child particle
									// systems that is not playing, placing it at the impact and
									// turning it toward the shield centre. All 15 children must
									// carry a ParticleSystem.
									for(int iii=0; iii<15; iii++){
										if(!Target.MyTerra.AllShld[ii].transform.GetChild(iii).GetComponent<ParticleSystem>().isPlaying){
											Target.MyTerra.AllShld[ii].transform.GetChild(iii).position=Bullet[i].transform.position;
											Target.MyTerra.AllShld[ii].transform.GetChild(iii).rotation=Quaternion.LookRotation(Target.MyTerra.AllShld[ii].transform.position-Bullet [i].transform.position);
											Target.MyTerra.AllShld[ii].transform.GetChild(iii).GetComponent<ParticleSystem>().Play();
											break;
										}
									}
								}
								
								
							}
						}
						
						
					}
					
				}
			}
			
			
			
			
			
			
			
			
			
		} else {

			// With no target, both pooled bullets are switched off, even mid-flight.
			Bullet [0].SetActive (false);
			Bullet [1].SetActive (false);
		}
		
		
		// Recoil easing works as in the player turret, but here DULO must be set.
		if (ShootOffset != 0f) {
			DULO.localPosition = new Vector3 (0, 0f, ShootOffset);
			H.Fade (ref ShootOffset, 0, 1f);
		}
		
		
	}
}
