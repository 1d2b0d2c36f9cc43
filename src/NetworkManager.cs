/*
 * Empty MonoBehaviour with no fields or methods to attach.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;


public class NetworkManager : MonoBehaviour {

}
