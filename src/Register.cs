/*
 * On Awake, finds the scene object named GameManager and caches its GameManager component.
 */
using UnityEngine;

public class Register : MonoBehaviour 
{
    public GameManager GameManager;

    private void Awake()
    {
        GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    private void Start()
    {

    }

}
