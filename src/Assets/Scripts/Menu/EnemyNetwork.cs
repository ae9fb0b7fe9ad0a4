/*
 * Animates a character whose state is set from outside through public integer fields. It also
 * tilts its spine bone and fires tracer particles from the muzzle. Start must run first: it sets
 * up the animation component and creates the tracer emitter. Each frame, Update chooses the clip
 * from bouge, saute and reload, and LateUpdate overrides the spine's z angle from rotationSpineX
 * after the animation has posed it.
 */
using UnityEngine;

public class EnemyNetwork : MonoBehaviour {

	public Transform objectWithAnims;
	public int saute = 0;
	public int bouge = 0;
	public int damage = 0;
	public int numero =0;
	public int life = 0;
	public int reload = 0;
	public GameObject muzzle;
	public Transform myPerso;
	private float lastAnim = 0.0f;
	public float runSpeed = 6.0f;
	public float walkSpeed = 1.0f;
	public float walkAnimSpeed = 1.0f;
	public float runAnimSpeed = 1.0f;
	public float shootAnimSpeed = 1.0f;
	public string name = string.Empty;
	
	public Transform mySpineBone;
	public float rotationSpineX;
	private Vector3 rotationSpine;

	private ParticleEmitter tracerParticles;
	public ParticleEmitter PrefabTracer;

	private float dt;

	private NavMeshAgent agent;
	
	void Start ()
	{
		myPerso = GameObject.Find("!!!FPS Player").transform;
		agent = GetComponent<NavMeshAgent>();
		// The NavMeshAgent is switched off, so pathfinding never moves this transform.
		agent.enabled = false;

		if(objectWithAnims==null)
			objectWithAnims = transform;
		muzzle.SetActive(false);
		

		// This sets the default wrap mode for every clip, including the jump and reload one-shots.
		objectWithAnims.animation.wrapMode = WrapMode.Loop;
		objectWithAnims.animation.Stop();
		objectWithAnims.animation.CrossFade("StandingAim"); // stand by default

		tracerParticles = Instantiate (PrefabTracer, Vector3.zero, Quaternion.identity) as ParticleEmitter;

	}
	
	void LateUpdate()
	{	
		// Both branches give the same z angle, modulo 360, as 280 minus the tilt. For example, 30
		// gives 250, and 350 (−10) gives −430, which equals 290.
		if(rotationSpineX < 90){
			rotationSpine = new Vector3(mySpineBone.rotation.eulerAngles.x, mySpineBone.rotation.eulerAngles.y, 280-rotationSpineX);
		}else{
			// Values from 90 to 329 are written back as 330, so the tilt stays within 30 degrees
			// on that side.
			if(rotationSpineX < 330){
				rotationSpineX = 330;
			}
			rotationSpine = new Vector3(mySpineBone.rotation.eulerAngles.x, mySpineBone.rotation.eulerAngles.y,-rotationSpineX-80);
		}
		mySpineBone.eulerAngles = rotationSpine;
	}
	
	private void RotateTowards(Vector3 position)
	{
		Vector3 direction = position - objectWithAnims.position;
		direction.y = 0f;
		// Below 0.1 the target is treated as reached, so LookRotation is never given a near-zero
		// vector.
		if (direction.magnitude < 0.1f)
		{
			return;
		}
		// The blend factor is 6 × deltaTime per frame, so the turn eases in rather than snapping.
		objectWithAnims.rotation = Quaternion.Slerp(objectWithAnims.rotation, Quaternion.LookRotation(direction), 2f * Time.deltaTime * 3f);
		objectWithAnims.eulerAngles = new Vector3(0f, objectWithAnims.eulerAngles.y, 0f);
	}

	void Update() {

		dt += Time.deltaTime;

		// dt is reset only when a tracer fires, so a tracer is emitted at once when the muzzle
		// turns on, then every 0.2 s.
		if(muzzle.activeSelf && dt > 0.2){
			dt = 0.0f;
			tracerParticles.transform.position = muzzle.transform.position + (muzzle.transform.forward*0.5f);
			tracerParticles.transform.rotation = transform.rotation;
			
			tracerParticles.Emit();
		}
		
		// After a jump or reload starts, lastAnim holds its start time, so for one second no clip
		// replaces it. Outside that window the chosen looping clip is crossfaded again on every
		// frame.
		if(Time.timeSinceLevelLoad > lastAnim + 1)
		{
		if(bouge==1){
			objectWithAnims.animation.CrossFade("WalkAim"); 
			
		}else if(bouge==-1){
			objectWithAnims.animation.CrossFade("WalkBackwardsAim");
		}else if(bouge==2){
			objectWithAnims.animation.CrossFade("RunAim"); // turn on the run animation
		}else if(bouge==3){
			objectWithAnims.animation.CrossFade("StrafeWalkRightAim");
		}else if(bouge==4){
			objectWithAnims.animation.CrossFade("StrafeWalkLeftAim");
		}else if(saute==1){
			lastAnim = Time.timeSinceLevelLoad;
			objectWithAnims.animation.Play("StandingJump");
			saute = 0;
		}else{
			objectWithAnims.animation.CrossFade("StandingAim");
			// Reload is taken only while standing and only for the value 2. It replaces the
			// StandingAim crossfade made in the same frame.
			if(reload==2){
				lastAnim = Time.timeSinceLevelLoad;
				objectWithAnims.animation.CrossFade("StandingReloadM4");
				reload = 0;
			}
		}
		}


	}
}
