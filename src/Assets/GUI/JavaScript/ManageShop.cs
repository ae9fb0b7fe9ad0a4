/*
 * Shop screen that pages through five weapons by a shared static index and lets the player spend
 * the ShareData bank on ammo packs or on unlocking weapons 2 to 5. The arrow handlers move the
 * index with wrap-around. Every path that changes the index or a weapon's level ends in
 * afficherArme, which redraws the image, name, pack size, ammo total and buy button from
 * ShareData. Each button handler plays the click sound before acting.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManageShop : MonoBehaviour {

	public GameObject buttonUpgrade;
	public GameObject buttonBuy;
		
	public GameObject imgPump;
	public GameObject imgM4;
	public GameObject imgAK47;
	public GameObject imgSniper;
	public GameObject imgMP5;
	
	public AudioClip clickSound;//bruit lorsqu'on clique sur un bouton
	public Text ammoNumber;
	public Text weaponName;
	public Text nbAmmoFor100;
	/// <summary>
	/// Static, so it keeps its value between shop instances, and Start puts it back to 1. Valid
	/// values are 1 to 5; any other value matches no case, so display and purchases stay untouched.
	/// </summary>
	public static int numeroArme=1;//numero de l'arme actuellement affichée

	// affiche l'arme actuellement prise
	public void afficherArme(){
		// Each case turns on one of the five images and turns the other four off, so the images
		// never overlap.
		switch(numeroArme) {
			case 1:
					imgM4.SetActive(true);
					imgPump.SetActive(false);
					imgAK47.SetActive(false);
					imgSniper.SetActive(false);
					imgMP5.SetActive(false);
					weaponName.text="M4";
					//si l'arme n'est pas achetable on n'affiche pas le bouton d'achat
					buttonBuy.SetActive(false);
					// The pack label matches what buyAmmoClick adds: 50 rounds for weapons 1, 3
					// and 5, and 20 for weapons 2 and 4.
					nbAmmoFor100.text="x50";
					ammoNumber.text="Total ammo : "+ ShareData.nbM4;
					break;
			case 2:
					imgM4.SetActive(false);
					imgPump.SetActive(true);
					imgAK47.SetActive(false);
					imgSniper.SetActive(false);
					imgMP5.SetActive(false);
					weaponName.text="PUMP";
					nbAmmoFor100.text="x20";
					ammoNumber.text="Total ammo : "+ ShareData.nbFusilPump;
			
					//si l'arme n'est pas achetable on n'affiche pas le bouton d'achat
					if(ShareData.niveauPUMP<1) {
						buttonBuy.SetActive(true);
					}
					else{
						buttonBuy.SetActive(false);
					}
					break;
			case 3:
					imgM4.SetActive(false);
					imgPump.SetActive(false);
					imgAK47.SetActive(true);
					imgSniper.SetActive(false);
					imgMP5.SetActive(false);
					weaponName.text="AK47";
					nbAmmoFor100.text="x50";
					ammoNumber.text="Total ammo : "+ ShareData.nbAk47;
			
					if(ShareData.niveauAK47<1) {
						buttonBuy.SetActive(true);
					}
					else{
						buttonBuy.SetActive(false);
					}
					break;
			case 4:
					imgM4.SetActive(false);
					imgPump.SetActive(false);
					imgAK47.SetActive(false);
					imgSniper.SetActive(true);
					imgMP5.SetActive(false);
					weaponName.text="SNIPER";
					nbAmmoFor100.text="x20";
					ammoNumber.text="Total ammo : "+ ShareData.nbSniper;
			
					if(ShareData.niveauSNIPER<1) {
						buttonBuy.SetActive(true);
					}
					else{
						buttonBuy.SetActive(false);
					}
					break;
			case 5:
					imgM4.SetActive(false);
					imgPump.SetActive(false);
					imgAK47.SetActive(false);
					imgSniper.SetActive(false);
					imgMP5.SetActive(true);
					weaponName.text="MP5";
					nbAmmoFor100.text="x50";
					ammoNumber.text="Total ammo : "+ ShareData.nbMp5;
			
					if(ShareData.niveauMP5<1) {
						buttonBuy.SetActive(true);
					}
					else{
						buttonBuy.SetActive(false);
					}
					break;
		}
	}
	
	// affiche l'arme suivante en appuyant sur la fleche
	public void nextClick(){
		if(clickSound){
			// The sound setting runs from 0 to 50, so dividing by 50 gives a 0 to 1 volume; a
			// setting of 25 plays at 0.5.
			audio.volume=ShareData.getSoundVolume()/50f;
			audio.clip=clickSound;
			audio.Play();
		}
	
		numeroArme++;
		// Wraps forward: from 5 the increment gives 6, which goes back to 1.
		if(numeroArme>5) {
			numeroArme=1;
		}
		
		afficherArme();
	}
	
	// affiche l'arme précédente en appuyant sur la fleche
	public void previousClick(){
		if(clickSound){
			audio.volume=ShareData.getSoundVolume()/50f;
			audio.clip=clickSound;
			audio.Play();
		}
		
		numeroArme--;
		// Wraps backward: from 1 the decrement gives 0, which goes to 5.
		if(numeroArme<1) {
			numeroArme=5;
		}
		
		afficherArme();
	}
	
	// achete le nombre correspondant de balles
	public void buyAmmoClick(){
		if(clickSound){
			audio.volume=ShareData.getSoundVolume()/50f;
			audio.clip=clickSound;
			audio.Play();
		}
		
		// Every pack costs 50 whatever the weapon. With less than 50 in the bank, the click only
		// plays the sound.
		if(ShareData.bank>=50){
			ShareData.bank-=50;
			switch(numeroArme) {
				case 1:
						ShareData.nbM4+=50;
						ammoNumber.text="Total ammo : "+ ShareData.nbM4;
						break;
				case 2:
						ShareData.nbFusilPump+=20;
						ammoNumber.text="Total ammo : "+ ShareData.nbFusilPump;
				
						break;
				case 3:
						ShareData.nbAk47+=50;
						ammoNumber.text="Total ammo : "+ ShareData.nbAk47;
				
						
						break;
				case 4:
						ShareData.nbSniper+=20;
						ammoNumber.text="Total ammo : "+ ShareData.nbSniper;
				
					
						break;
				case 5:
						ShareData.nbMp5+=50;
						ammoNumber.text="Total ammo : "+ ShareData.nbMp5;
				
						
						break;
			}
			
		}
	}
	
	// pour l'instant l'upgrade des armes n'est pas intégré
	public void upgradeClick(){
		if(clickSound){
			audio.volume=ShareData.getSoundVolume()/50f;
			audio.clip=clickSound;
			audio.Play();
		}
	}
	
	/// <summary>
	/// Resets the static index so the shop always opens on weapon 1.
	/// </summary>
	void Start () {
		numeroArme=1;
		afficherArme();
	}
	
	// bouton achat arme
	public void buyClick(){
		if(clickSound){
			audio.volume=ShareData.getSoundVolume()/50f;
			audio.clip=clickSound;
			audio.Play();
		}
		// Prices are 1000 for weapon 2, 1500 for weapons 3 and 5, and 2000 for weapon 4, while
		// weapon 1 matches no case. Without enough in the bank nothing changes.
		switch(numeroArme) {
			case 2:
						if(ShareData.bank>=1000){
							ShareData.bank-=1000;
							ShareData.niveauPUMP=1;
							// Redrawing after the level is set to 1 hides the buy button.
							afficherArme();
						}
				break;
			case 3:
						if(ShareData.bank>=1500){
							ShareData.bank-=1500;
							ShareData.niveauAK47=1;
							afficherArme();
						}
				break;
			case 4:
						if(ShareData.bank>=2000){
							ShareData.bank-=2000;
							ShareData.niveauSNIPER=1;
							afficherArme();
						}
				break;
			case 5:
						if(ShareData.bank>=1500){
							ShareData.bank-=1500;
							ShareData.niveauMP5=1;
							afficherArme();
						}
				break;
		}
	}
}
