/*
 * Dresses the story character in a numbered outfit. Start caches the character's Animator, which
 * other scripts use to fire animation triggers. setPlayerOutfit shows only the head and hat meshes
 * whose names end in the outfit number, then loads textures from the matching Resources folder
 * into every body part. One integer therefore picks both the mesh variants and the texture folder.
 */
using UnityEngine;

public class PlayerStoryScript : MonoBehaviour {

	/// <summary>
	/// Assigned in Start by a scene-wide path search, so it is only set once Start has run; story
	/// steps call SetTrigger on it.
	/// </summary>
	public Animator anim;

	void Start () {
		anim = GameObject.Find("Player3dModel/CharUnity").GetComponent<Animator>();
	}
	
	void Update () {
		
	}

	/// <summary>
	/// Every child path used below must exist under this object: Transform.Find returns null for a
	/// missing path, and the following .gameObject access then throws, which stops the rest of the
	/// outfit change. Example: outfit 3 shows C_Head_3 and C_Hat_3 and loads every texture from
	/// Textures/CharTex3.
	/// </summary>
	public void setPlayerOutfit(int outfit){

		// Find all GameObjects in TAG HeadMesh
		GameObject[] headMesh = GameObject.FindGameObjectsWithTag("HeadMesh");
			// Set all inactive
		foreach(GameObject meshHead in headMesh)
		{
			// FindGameObjectsWithTag searches the whole scene and returns only active objects, so
			// every visible HeadMesh anywhere is hidden, not only this character's.
			meshHead.SetActive(false);
		}
		// Activate depending Outfit
		Transform tHeadMesh = gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneBody/BoneHead/C_Head_" + outfit);
		// Transform.Find also finds inactive children, which is what lets the variant hidden by
		// the loop above be shown again here.
		GameObject goHeadMesh = tHeadMesh.gameObject;
		goHeadMesh.SetActive(true);
		// Set Texture
		Renderer rendererHeadMesh = goHeadMesh.GetComponent<Renderer> ();
		// Reading Renderer.material gives this renderer its own material instance, so other
		// objects that share the asset keep their texture. If the texture is missing, the cast
		// yields null and the texture is cleared.
		rendererHeadMesh.material.mainTexture = Resources.Load("Textures/CharTex"+outfit+"/Head") as Texture;

		// Find all GameObjects in TAG HatMesh
		GameObject[] hatMesh = GameObject.FindGameObjectsWithTag("HatMesh");
			// Set all inactive
		foreach(GameObject meshHat in hatMesh)
		{
			meshHat.SetActive(false);
		}
		// Activate depending Outfit
		Transform tHatMesh = gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneBody/BoneHead/BoneHeadAttach/C_Hat_" + outfit);
		GameObject goHatMesh = tHatMesh.gameObject;
		goHatMesh.SetActive(true);
		
		// BodyMesh - Belly - has no option (only one)
		Transform BodyMesh = gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneBody/C_Belly");
		GameObject goBodyMesh = BodyMesh.gameObject;
		Renderer rendererBodyMesh = goBodyMesh.GetComponent<Renderer>();
		rendererBodyMesh.material.mainTexture = Resources.Load("Textures/CharTex"+outfit+"/Belly") as Texture; 

		// Body ArmR - Arm -
		Transform ArmRMesh = gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneBody/BoneClavicleRight/BoneArmRight/C_Arm_R");
		GameObject goArmRMesh = ArmRMesh.gameObject;
		Renderer rendererArmRMesh = goArmRMesh.GetComponent<Renderer>();
		rendererArmRMesh.material.mainTexture = Resources.Load("Textures/CharTex"+outfit+"/Arm") as Texture; 
		// Body ArmL - Arm -
		Transform ArmLMesh = gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneBody/BoneClavicleLeft/BoneArmLeft/C_Arm_L");
		GameObject goArmLMesh = ArmLMesh.gameObject;
		Renderer rendererArmLMesh = goArmLMesh.GetComponent<Renderer>();
		rendererArmLMesh.material.mainTexture = Resources.Load("Textures/CharTex"+outfit+"/Arm") as Texture; 

		// Body HandR - Hand -
		Transform HandRMesh = gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneBody/BoneClavicleRight/BoneArmRight/BoneHandRight/C_Hand_R");
		GameObject goHandRMesh = HandRMesh.gameObject;
		Renderer rendererHandRMesh = goHandRMesh.GetComponent<Renderer>();
		rendererHandRMesh.material.mainTexture = Resources.Load("Textures/CharTex"+outfit+"/Hand") as Texture;
		// Body HandL - Hand -
		Transform HandLMesh = gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneBody/BoneClavicleLeft/BoneArmLeft/BoneHandLeft/C_Hand_L");
		GameObject goHandLMesh = HandLMesh.gameObject;
		Renderer rendererHandLMesh = goHandLMesh.GetComponent<Renderer>();
		rendererHandLMesh.material.mainTexture = Resources.Load("Textures/CharTex"+outfit+"/Hand") as Texture;			

		/////////////////// LEG AND FOOT

		// Body LegR - Leg -
		Transform LegRMesh = gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneLegRight/C_Leg_R");
		GameObject goLegRMesh = LegRMesh.gameObject;
		Renderer rendererLegRMesh = goLegRMesh.GetComponent<Renderer>();
		rendererLegRMesh.material.mainTexture = Resources.Load("Textures/CharTex"+outfit+"/Leg") as Texture; 
		// Body LegL - Leg -
		Transform LegLMesh = gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneLegLeft/C_Leg_L");
		GameObject goLegLMesh = LegLMesh.gameObject;
		Renderer rendererLegLMesh = goLegLMesh.GetComponent<Renderer>();
		rendererLegLMesh.material.mainTexture = Resources.Load("Textures/CharTex"+outfit+"/Leg") as Texture; 

		// Body FootR - Foot -
		Transform FootRMesh = gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneLegRight/BoneFootRight/C_Foot_R");
		GameObject goFootRMesh = FootRMesh.gameObject;
		Renderer rendererFootRMesh = goFootRMesh.GetComponent<Renderer>();
		rendererFootRMesh.material.mainTexture = Resources.Load("Textures/CharTex"+outfit+"/Foot") as Texture;
		// Body FootL - Foot -
		Transform FootLMesh = gameObject.transform.Find("Player3dModel/CharUnity/Hip/BoneLegLeft/BoneFootLeft/C_Foot_L");
		GameObject goFootLMesh = FootLMesh.gameObject;
		Renderer rendererFootLMesh = goFootLMesh.GetComponent<Renderer>();
		rendererFootLMesh.material.mainTexture = Resources.Load("Textures/CharTex"+outfit+"/Foot") as Texture; 
	}
}
