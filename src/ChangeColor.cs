/*
 * On start, assigns newmat as the material of the renderer on each object in models.
 */
using UnityEngine;
using UnityEngine.UI;


public class ChangeColor : MonoBehaviour {
	public Material newmat;
	public GameObject[] models = new GameObject[1];

	void Start()
    {

        foreach (GameObject model in models)
        {
			model.GetComponent<Renderer> ().material = newmat;
        }

    }
}
