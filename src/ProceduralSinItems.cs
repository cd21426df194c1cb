/*
 * Lays out numItems copies of a prefab as children along a sine curve, spaced itemSpacing apart in
 * local z. It repositions them every frame, in the editor as well as in play. Changing numItems
 * rebuilds the whole set, while changes to the wave parameters take effect on the next refresh.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ProceduralSinItems : MonoBehaviour 
{
	public GameObject objectPrefab;
	private GameObject[] objectArray;

	public bool applyRotation;
	public float rotationLookAhead = 0.5f;

	public int numItems = 11;
	public float itemSpacing= 20.0f;
	public float fMagnitude =  8.81f;
	public float fDelta     = 41.86f;
	public float nOnda      =  0.1f;
	public float fAngular   =  1.4f;
	public float mFase      =  0.19f;
	private Vector3 v3Axis=new Vector3(1,1,1);


	void Start () 
	{
		v3Axis.Normalize();	
		// Items made earlier in the editor are already children; they go before the new set is made.
		for(int i = transform.childCount - 1; i >= 0; i--)
		{
			DestroyImmediate(transform.GetChild(i).gameObject);
		}
		GenerateItems();
	}
	
	void Update () 
	{
		// Also covers objectArray being null before any items exist.
		if(objectArray == null ||numItems != objectArray.Length)
		{
			CleanItems();
			GenerateItems();
		}

		RefreshPositions();
	}

	void GenerateItems()
	{
		objectArray = new GameObject[numItems];
		for(int i=0; i<objectArray.Length; i++)
		{
			objectArray[i] = Instantiate(objectPrefab) as GameObject;
			objectArray[i].transform.parent = transform;
		}
	}

	void CleanItems()
	{
		if(objectArray != null)
		{
			for(int i=0; i<objectArray.Length; i++)
			{
				DestroyImmediate(objectArray[i]);
			}
			objectArray = null;
		}
	}

	void RefreshPositions()
	{
		for(int i=0; i<objectArray.Length; i++)
		{
			// Height is fMagnitude*sin((nOnda - fAngular)*z - mFase) + fDelta, with z =
			// itemSpacing*i, and x is kept. For item 0 with the defaults: 8.81*sin(-0.19) + 41.86
			// ≈ 40.2.
			objectArray[i].transform.localPosition=new Vector3(objectArray[i].transform.localPosition.x,fMagnitude* Mathf.Sin( nOnda  *(  itemSpacing *i) - fAngular*(  itemSpacing *i) - mFase) + fDelta,itemSpacing *i);


			if (applyRotation)
			{
				// Samples the same curve rotationLookAhead items further on, so each item faces
				// along the curve's direction.
				Vector3 newPos=new Vector3(objectArray[i].transform.localPosition.x,fMagnitude* Mathf.Sin( nOnda  *(  itemSpacing *(i+rotationLookAhead)) - fAngular*(  itemSpacing *(i+rotationLookAhead)) - mFase) + fDelta,itemSpacing *(i+rotationLookAhead));
				objectArray[i].transform.localRotation = Quaternion.LookRotation(newPos - objectArray[i].transform.localPosition);
				
			}
		}
	}
}
