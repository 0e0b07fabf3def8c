/*
 * Drives a player turret. While its parent building is awake, and holds charge in Tov[5] when
 * RequireAccumToShoot is set, it periodically scans every terrain for live buildings with BuildID
 * 99 to 102. It then turns its head toward the chosen one and fires once the barrel is within 3
 * degrees. Bullets are detached at start so they fly in world space, and OnDestroy removes them.
 * Update reads asBLD with no check, so Start must find a BLD on the parent; otherwise the
 * component disables itself.
 */
using UnityEngine;

public class ShootPoint : MonoBehaviour {
	/// <summary>
	/// Compared against squared distance in the scan, so 4400 reaches targets about 66 units away
	/// (66.3 squared is about 4400).
	/// </summary>
	public float Range = 4400f;
	public BLD asBLD;
	public bool RequireAccumToShoot;
	public Transform HeadRot;
	public Transform HeadRotYaw;
	public bool RocketMode;
	public BLD Target;
	[SerializeField]
	private float Scantimer;
	public Transform DULO;
	private float ShootOffset;
	public H_FX ShootFx1;
	public H_FX ShootFx2;
	public H_FX ShootFx3;
	public H_FX ShootFx4;
	public bullet[] Bull;
	private Vector3 NextRandOffset;
	[SerializeField]
	private float reload;
	[SerializeField]
	private float reloadtime = 0.4f;
	public float SecondaryReload = 1f;
	/// <summary>
	/// Shots per burst; 0 turns the burst pause off. With 3, reloadtime 0.4 and SecondaryReload 1,
	/// shots come at 0, 0.4 and 0.8 s, and the next comes at about 1.8 to 1.9 s.
	/// </summary>
	public int OBOJMA;
	private int Oboj;

	void Start () {	
		if(transform.parent != null)
			asBLD=transform.parent.GetComponent<BLD>();

		if(asBLD==null)
			enabled=false;

		
		// Detached so bullets and their hit effects move independently of the rotating head;
		// because of that, OnDestroy has to remove them explicitly.
		for(int a=0; a<Bull.Length; a++){
			Bull [a].transform.parent = null;
			
			if (Bull [a].BulletHitFX != null)
				Bull [a].BulletHitFX.transform.parent = null;
		}

		NextRandOffset = new Vector3 (Random.Range (-5.2f, 5.2f), Random.Range (-0.8f, -1.2f), Random.Range (-5.2f, 5.2f));
	}

	void OnDestroy(){
		for(int a=0; a<Bull.Length; a++){
			if (Bull [a].BulletHitFX != null)
				Destroy (Bull [a].BulletHitFX.gameObject);
			
			if (Bull [a] != null)
				Destroy (Bull [a].gameObject);
		}
	}

	void Update () {
		if (!asBLD.Sleep) {
			// Without charge the whole block is skipped, so scanning, reload countdown, aiming and
			// recoil all freeze until charge returns.
			if (!RequireAccumToShoot || (RequireAccumToShoot && asBLD.Tov [5] > 0)) {
				Scantimer -= Time.deltaTime;
				if (Scantimer <= 0f) {
					if(Target==null || Target.HP<=0){
						Scantimer=0.7f;
						Target=null;
						// Targets are only sought while one of the under-attack indicators 0, 1, 2
						// or 4 is showing; index 3 is not checked.
						if (USER_UI.singletone.UnderAttCliff [0].activeSelf || USER_UI.singletone.UnderAttCliff [1].activeSelf || USER_UI.singletone.UnderAttCliff [2].activeSelf || USER_UI.singletone.UnderAttCliff [4].activeSelf) {
									
							// start fire enemy buildings
							float mindist=Range;
							float curdist;
							int ii;
							foreach(TERRA tr in USER_UI.singletone.AllTERRA) {
							for(ii=0; ii<tr.AllBldsBOOL.Length; ii++){
								
										// Only occupied slots holding live, non-storage buildings
										// with BuildID 99 to 102 qualify.
										if(tr.AllBldsBOOL[ii] && tr.AllBlds[ii].HP>0 && tr.AllBlds[ii].BuildID>=99 && tr.AllBlds[ii].BuildID<=102 && tr.AllBlds[ii]!=null && !tr.AllBlds[ii].Storage){

											
												// With charge required, each candidate has a 40%
												// chance of being considered, so repeated scans may
												// pick different buildings.
												if (!RequireAccumToShoot || (RequireAccumToShoot && Random.value > 0.6f)) {
													curdist = (transform.position - tr.AllBlds [ii].transform.position).sqrMagnitude;
														
													if (curdist < mindist) {
														mindist = curdist;
														Target = tr.AllBlds [ii];
														// Leaves this terrain at the first building closer
														// than the best so far. Later terrains can still
														// replace it with a closer one, so the pick is not
														// always the nearest overall.
														break;
													}
												}
											
										}
									
							}
								
							}
							// end fire enemy buildings





						
						}
					}
				}

				if (reload > 0f)
					reload -= Time.deltaTime;

				if (Target != null) {
					
					float sm=0f;
					if (!RocketMode) {
						if (HeadRotYaw != null) {
							// Two-axis mount: HeadRot yaws toward the horizontal direction, and
							// HeadRotYaw pitches locally using the height and horizontal length of
							// the offset. The aim point is 50 units above the target's first
							// child, shifted by NextRandOffset.
							Vector3 ldir = (Target.transform.GetChild (0).position + Vector3.up * 50f - NextRandOffset) - HeadRotYaw.position;
							sm = Vector3.Angle (ldir, -HeadRotYaw.forward);// Multiple turret, rotate always to target
	
							Vector3 lookd = HeadRotYaw.position - (Target.transform.GetChild (0).position + Vector3.up * 50f - NextRandOffset);
							Vector3 NextRot = lookd;
							float lookdy = lookd.y;
							lookd.y = 0;
							float lookdnm=lookd.magnitude;
							NextRot = new Vector3 (0, lookdy, lookdnm);
							HeadRot.rotation = Quaternion.Lerp (HeadRot.rotation, Quaternion.LookRotation (lookd), 4.5f * Time.deltaTime);
							HeadRotYaw.localRotation = Quaternion.Lerp (HeadRotYaw.localRotation, Quaternion.LookRotation (NextRot), 4.5f * Time.deltaTime);
						} else {
							// Single pivot: HeadRot turns straight at the offset aim point. Both
							// branches build rotations from head minus target, so the head's back
							// faces the target and sm is measured against -forward.
							Vector3 ldir = (Target.transform.GetChild (0).position - NextRandOffset) - HeadRot.position;
							sm = Vector3.Angle (ldir, -HeadRot.forward);// Gun barrel rotate to target
							HeadRot.rotation = Quaternion.Lerp (HeadRot.rotation, Quaternion.LookRotation (HeadRot.position - (Target.transform.GetChild (0).position - NextRandOffset)), 6.5f * Time.deltaTime);
						}
					}

					// Rocket mode skips the aim check and fires whenever reload allows.
					if ((!RocketMode && sm < 3f) || (RocketMode)) {
							if (reload <= 0f) {
								reload = reloadtime;
								if (OBOJMA != 0) {
									Oboj++;
									if (Oboj == OBOJMA) {
										Oboj = 0;
										reload = SecondaryReload+Random.Range (0f, 0.1f);
									}
								}
										
							if (ShootFx1 != null)
								ShootFx1.PlayFX (0.01f);
							if (ShootFx2 != null)
								ShootFx2.PlayFX (0.01f);
							if (ShootFx3 != null)
								ShootFx3.PlayFX (0.01f);
							if (ShootFx4 != null)
								ShootFx4.PlayFX (0.01f);

							if (Bull.Length>0) {

								for (int ss = 0; ss < Bull.Length; ss++) {
									// Bullets with their own muzzle effect fire one at a time: the
									// first idle one launches, the target is dropped and a rescan
									// follows in 0.1 s.
									if(Bull[ss].ShootFx1!=null){											
										if (!Bull [ss].myself.enabled) {
											Bull [ss].ShootMe (asBLD, Target, Bull [ss].ShootFx1.transform.position);
											Bull [ss].transform.rotation = Quaternion.LookRotation (Bull [ss].transform.position - (Target.transform.GetChild (0).position + Vector3.up * 60f));
											Target = null;
											Scantimer = 0.1f;
											break;
										}
									}else{
										// Otherwise every bullet fires at once, the first from
										// ShootFx1 and the rest from ShootFx2, which must then be
										// assigned.
										if(ss==0)
											Bull [ss].ShootMe (asBLD, Target, ShootFx1.transform.position);
										else
											Bull [ss].ShootMe (asBLD, Target, ShootFx2.transform.position);
										
										if (!RocketMode)
											Bull [ss].transform.rotation = Quaternion.LookRotation (Bull [ss].transform.position - (Target.transform.GetChild (0).position));
										else
											Bull [ss].transform.rotation = transform.rotation;
									}
								}



								// Recoil: the barrel is pushed back 0.2 to 0.4 and eased back in
								// below.
								ShootOffset = 0.2f + Random.Range (0f, 0.2f);
							
								// Re-rolled after each volley so successive shots land at
								// different points around the target, up to 3.2 units sideways.
								NextRandOffset = new Vector3 (Random.Range (-3.2f, 3.2f), Random.Range (0.8f, 2f), Random.Range (-3.2f, 3.2f));

								
									
								// One unit of charge is used per volley, from both the real and
								// the virtual stock, and then the storage display is refreshed.
								if (RequireAccumToShoot && asBLD.Tov [5] > 0) {
									asBLD.Tov [5]--;
									asBLD.TovVIRT [5]--;
									asBLD.RefreshStorageVis ();
								}
							}
						}
					}
				} 
				// H.Fade is given 0 as its target every frame until ShootOffset reaches exactly 0.
				if (DULO != null && ShootOffset != 0f) {
					DULO.localPosition = new Vector3 (0, 0f, ShootOffset);
					H.Fade (ref ShootOffset, 0, 1f);
				}
			}
			
		}
	}
}
