using UnityEngine;

/// <summary>
/// Its handlers do nothing.
/// </summary>
public class iOSGameCenterScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}

    void OnLeaderBoardUpdate(string id)
    {
    }

    void OnTablesShow()
    {
    }
}
