/*
 * Fades a pale yellow UI image in when the camera faces the sun and the sky around that view is
 * mostly unblocked, and fades it out otherwise. Size and position are scaled from an 800x480
 * reference.
 */
using UnityEngine;
using UnityEngine.UI;

// etoile ou flash
public class MenfouBloom : MonoBehaviour {
	public int posX;
	public int posY;
	public int tailleX;
	public int tailleY;
	private RectTransform tmpTransform;
	public Transform Sun;
	public Transform camera;
	private int nbTouche;
	private float forw;
	private Image img;
	private bool sun;
	
	void Start () {
		tmpTransform = (RectTransform)transform;
		 // Example: tailleX 100 on a 1600-pixel-wide screen gives a width of 200.
		 tmpTransform.sizeDelta = new Vector2(tailleX*Screen.width/800f,tailleY*Screen.height/480);
		 tmpTransform.position = new Vector2(posX*Screen.width/800f,posY*Screen.height/480f);

	
		img=gameObject.GetComponent<Image>();
		img.color=new Color(1f,1f,0.5f,0f);
		
		sun=false;
	}
	
	void Update () {
		
		var fwd = camera.TransformDirection (Vector3.forward);
		Vector3 pos=fwd;
		// A negative dot product means the camera looks against the sun's forward axis, that is,
		// toward the sun.
		forw=Vector3.Dot(camera.forward, Sun.forward);
		
		
		if(forw<0){
			if((forw<-0.6f)&& fwd.y>0){
				sun=false;
				// A clear direct ray high enough in the sky sets sun, and the loop below can only
				// set it true, never back to false.
				if((!Physics.Raycast(camera.position,fwd,100)) && (fwd.y>0.3f)){
					sun=true;	
				}
					nbTouche=0;
					// Casts up to 36 rays (3 x 4 x 3 offsets) above the view direction and stops
					// once 5 have hit something.
					for(var i=-1;i<2;i++){
						for(var j=2;j<6;j++){
							for(var k=-1;k<2;k++){
								pos=new Vector3(fwd.x+k/5f, fwd.y+j/5f, fwd.z+i/5f);
								 if (Physics.Raycast (camera.position, pos, 100)) {
									nbTouche+=1;
								}
								if(nbTouche>4){
									i=999;
									j=999;
									k=999;
								}
							}
						
						}
					}
					if(nbTouche<5){
						sun=true;	
					}
				
				if(sun){
					
					forw=-forw;
				
				// Alpha eases 10% per frame toward forw - 0.6. For example, forw 1 targets an
				// alpha of 0.4.
				img.color=new Color(1f,1f,0.5f,Mathf.Lerp(img.color.a,-0.6f+forw,0.1f));
				
				} else{
				
					img.color=new Color(1f,1f,0.5f,Mathf.Lerp(img.color.a,0f,0.1f));
				
				}
		}else{
			img.color=new Color(1f,1f,0.5f,Mathf.Lerp(img.color.a,0f,0.1f));
		}
	}
	}
}
