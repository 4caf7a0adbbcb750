/*
 * Keeps up to nine pools of reusable copies of prefabs assigned in the Unity inspector, so callers
 * can take an idle copy instead of creating new objects each time. Awake publishes the component
 * through the static current field, and Start fills every pool whose prefab is set with its
 * configured number of deactivated copies. getPooledObject maps a zero-based index onto one of
 * nine getters, each of which scans its list for an inactive copy and, when none is free, either
 * instantiates another or returns null. Availability is tracked only through activeInHierarchy, so
 * deactivating a copy is what returns it to its pool.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ObjectPoolerScript : MonoBehaviour {

	//Obtiene el componente de este script
	public static ObjectPoolerScript current;
	//Cualquier obj puede ser arrastrado al inspector de unity arrástralo
	public GameObject pooledObjectType1;
	public GameObject pooledObjectType2;
	public GameObject pooledObjectType3;
	public GameObject pooledObjectType4;
	public GameObject pooledObjectType5;
	public GameObject pooledObjectType6;
	public GameObject pooledObjectType7;
	public GameObject pooledObjectType8;
	public GameObject pooledObjectType9;
	/// <summary>
	/// Each list stays null until Start runs, and is created only if its matching prefab is
	/// assigned; its getter is meant for assigned slots after Start.
	/// </summary>
	private List<GameObject> pooledObjectsType1;
	private List<GameObject> pooledObjectsType2;
	private List<GameObject> pooledObjectsType3;
	private List<GameObject> pooledObjectsType4;
	private List<GameObject> pooledObjectsType5;
	private List<GameObject> pooledObjectsType6;
	private List<GameObject> pooledObjectsType7;
	private List<GameObject> pooledObjectsType8;
	private List<GameObject> pooledObjectsType9;
	//Instantiate('x') guarda al objeto em la lista y obteniendo la cantidad deseada( en este caso 20 y 5)
	public int pooledAmountType1 = 20;
	/// <summary>
	/// Start creates exactly this many copies; with 0 or a negative value the loop does not run,
	/// the list starts empty, and the first request goes straight to the willGrow branch.
	/// </summary>
	public int pooledAmountType2 = 5;
	public int pooledAmountType3 = 1;
	public int pooledAmountType4 = 10;
	public int pooledAmountType5 = 10;
	public int pooledAmountType6 = 10;
	public int pooledAmountType7 = 10;
	public int pooledAmountType8 = 10;
	public int pooledAmountType9 = 10;
	//Puede agregar mas objetos hasta el limite de los mismos ya instantiados
	public bool willGrow = true;

	/// <summary>
	/// Awake runs before any Start, so the reference is available early, but the lists are filled
	/// only in this component's Start; with several instances the last Awake wins.
	/// </summary>
	void Awake(){
		//Al iniciar la función Awake la variable current toma por valor de actual a este script
		current = this;
	}

	/// <summary>
	/// With the default amounts and all nine prefabs set, 20 + 5 + 1 + 6 × 10 = 86 copies are
	/// created here.
	/// </summary>
	void Start () {
		// An unassigned slot is skipped, leaving its list null rather than empty.
		if(pooledObjectType1 != null){
			pooledObjectsType1 = new List<GameObject> ();
			//Comienza con i = 0:  compara i < cantidad deseada:  incrementa i++:  1 2 3...
			for(int i = 0; i < pooledAmountType1; i++){
				// Each copy is switched off right after creation so the getters treat it as free.
				GameObject obj = Instantiate (pooledObjectType1);
				//obj se mantendrá apagado hasta que necesite ser utilizado
				obj.SetActive (false);
				//Y se mantenga en la lista 
				pooledObjectsType1.Add (obj);
			}
		}
		if(pooledObjectType2 != null){
			pooledObjectsType2 = new List<GameObject> ();
			//Comienza con i = 0:  compara i < cantidad deseada:  incrementa i++:  1 2 3...
			for(int i = 0; i < pooledAmountType2; i++){
				GameObject obj = Instantiate (pooledObjectType2);
				//obj se mantendrá apagado hasta que necesite ser utilizado
				obj.SetActive (false);
				//Y se mantenga en la lista 
				pooledObjectsType2.Add (obj);
			}
		}
		if(pooledObjectType3 != null){
			pooledObjectsType3 = new List<GameObject> ();
			for(int i = 0; i < pooledAmountType3; i++){
				GameObject obj = Instantiate (pooledObjectType3);
				obj.SetActive (false);
				pooledObjectsType3.Add (obj);
			}
		}
		if(pooledObjectType4 != null){
			pooledObjectsType4 = new List<GameObject> ();
			for(int i = 0; i < pooledAmountType4; i++){
				GameObject obj = Instantiate (pooledObjectType4);
				obj.SetActive (false);
				pooledObjectsType4.Add (obj);
			}
		}
		if(pooledObjectType5 != null){
			pooledObjectsType5 = new List<GameObject> ();
			for(int i = 0; i < pooledAmountType5; i++){
				GameObject obj = Instantiate (pooledObjectType5);
				obj.SetActive (false);
				pooledObjectsType5.Add (obj);
			}
		}
		if(pooledObjectType6 != null){
			pooledObjectsType6 = new List<GameObject> ();
			for(int i = 0; i < pooledAmountType6; i++){
				GameObject obj = Instantiate (pooledObjectType6);
				obj.SetActive (false);
				pooledObjectsType6.Add (obj);
			}
		}
		if(pooledObjectType7 != null){
			pooledObjectsType7 = new List<GameObject> ();
			for(int i = 0; i < pooledAmountType7; i++){
				GameObject obj = Instantiate (pooledObjectType7);
				obj.SetActive (false);
				pooledObjectsType7.Add (obj);
			}
		}
		if(pooledObjectType8 != null){
			pooledObjectsType8 = new List<GameObject> ();
			for(int i = 0; i < pooledAmountType8; i++){
				GameObject obj = Instantiate (pooledObjectType8);
				obj.SetActive (false);
				pooledObjectsType8.Add (obj);
			}
		}
		if(pooledObjectType9 != null){
			pooledObjectsType9 = new List<GameObject> ();
			for(int i = 0; i < pooledAmountType9; i++){
				GameObject obj = Instantiate (pooledObjectType9);
				obj.SetActive (false);
				pooledObjectsType9.Add (obj);
			}
		}
	}

	//Esta función es un llamado a un objeto desde su lista
	public GameObject GetPooledObjectType1(){
		// Returns the first inactive copy in list order without activating it, so the caller must
		// activate it before asking again or the same copy is handed out twice.
		for(int i = 0; i < pooledObjectsType1.Count; i++){
			if(!pooledObjectsType1[i].activeInHierarchy){
				return pooledObjectsType1[i];
			}
		}
		// The pool never shrinks, so copies added here stay in the list for the component's
		// lifetime.
		if (willGrow) {
			// This extra copy is not deactivated, so it keeps the active state it was instantiated
			// with, unlike the copies made in Start.
			GameObject obj = Instantiate(pooledObjectType1);
			pooledObjectsType1.Add (obj);
			return obj;
		}
		return null;
	}
	public GameObject GetPooledObjectType2(){
		// Pools two to nine repeat the scan-then-grow steps on their own list and prefab.
		for(int i = 0; i < pooledObjectsType2.Count; i++){
			if(!pooledObjectsType2[i].activeInHierarchy){
				return pooledObjectsType2[i];
			}
		}
		if (willGrow) {
			GameObject obj = Instantiate(pooledObjectType2);
			pooledObjectsType2.Add (obj);
			return obj;
		}
		return null;
	}
	public GameObject GetPooledObjectType3(){
		for(int i = 0; i < pooledObjectsType3.Count; i++){
			if(!pooledObjectsType3[i].activeInHierarchy){
				return pooledObjectsType3[i];
			}
		}
		if (willGrow) {
			GameObject obj = Instantiate(pooledObjectType3);
			pooledObjectsType3.Add (obj);
			return obj;
		}
		return null;
	}
	public GameObject GetPooledObjectType4(){
		for(int i = 0; i < pooledObjectsType4.Count; i++){
			if(!pooledObjectsType4[i].activeInHierarchy){
				return pooledObjectsType4[i];
			}
		}
		if (willGrow) {
			GameObject obj = Instantiate(pooledObjectType4);
			pooledObjectsType4.Add (obj);
			return obj;
		}
		return null;
	}
	public GameObject GetPooledObjectType5(){
		for(int i = 0; i < pooledObjectsType5.Count; i++){
			if(!pooledObjectsType5[i].activeInHierarchy){
				return pooledObjectsType5[i];
			}
		}
		if (willGrow) {
			GameObject obj = Instantiate(pooledObjectType5);
			pooledObjectsType5.Add (obj);
			return obj;
		}
		return null;
	}
	public GameObject GetPooledObjectType6(){
		for(int i = 0; i < pooledObjectsType6.Count; i++){
			if(!pooledObjectsType6[i].activeInHierarchy){
				return pooledObjectsType6[i];
			}
		}
		if (willGrow) {
			GameObject obj = Instantiate(pooledObjectType6);
			pooledObjectsType6.Add (obj);
			return obj;
		}
		return null;
	}
	public GameObject GetPooledObjectType7(){
		for(int i = 0; i < pooledObjectsType7.Count; i++){
			if(!pooledObjectsType7[i].activeInHierarchy){
				return pooledObjectsType7[i];
			}
		}
		if (willGrow) {
			GameObject obj = Instantiate(pooledObjectType7);
			pooledObjectsType7.Add (obj);
			return obj;
		}
		return null;
	}
	public GameObject GetPooledObjectType8(){
		for(int i = 0; i < pooledObjectsType8.Count; i++){
			if(!pooledObjectsType8[i].activeInHierarchy){
				return pooledObjectsType8[i];
			}
		}
		if (willGrow) {
			GameObject obj = Instantiate(pooledObjectType8);
			pooledObjectsType8.Add (obj);
			return obj;
		}
		return null;
	}
	public GameObject GetPooledObjectType9(){
		for(int i = 0; i < pooledObjectsType9.Count; i++){
			if(!pooledObjectsType9[i].activeInHierarchy){
				return pooledObjectsType9[i];
			}
		}
		if (willGrow) {
			GameObject obj = Instantiate(pooledObjectType9);
			pooledObjectsType9.Add (obj);
			return obj;
		}
		return null;
	}
	//Con esta función podemos seleccionar que tipo de obj queremos mostrar
	public GameObject getPooledObject(int type){
		// The argument is one less than the slot number: getPooledObject(2) calls
		// GetPooledObjectType3 and draws from pooledObjectsType3.
		switch (type) {
		case 0:
			return GetPooledObjectType1 ();
		case 1:
			return GetPooledObjectType2 ();
		case 2:
			return GetPooledObjectType3 ();
		case 3:
			return GetPooledObjectType4 ();
		case 4:
			return GetPooledObjectType5 ();
		case 5:
			return GetPooledObjectType6 ();
		case 6:
			return GetPooledObjectType7 ();
		case 7:
			return GetPooledObjectType8 ();
		case 8:
			return GetPooledObjectType9 ();
		// Any value outside 0 to 8, such as -1 or 9, falls back to the first pool.
		default:
			return GetPooledObjectType1 ();
		}
	}
}
