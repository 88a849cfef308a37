/*
 * Spawns one copy of the playScreenManager prefab that survives scene loads; the static PlayerInfo
 * flag stops later loads of this scene from adding duplicates.
 */
using UnityEngine;

public class instantiateGameManager : MonoBehaviour {

    public GameObject playScreenManager;

	void Awake()
    {
        if(!PlayerInfo.instantiatedGameObject)
        {
            PlayerInfo.instantiatedGameObject = true;
            GameObject gManager = Instantiate(playScreenManager);
            gManager.name = "playScreenManager";
            DontDestroyOnLoad(gManager);
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
