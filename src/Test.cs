/*
 * On Start, turns the object 90 degrees about the Y axis and passes the quaternion to D.P. It then
 * creates two nested classes by reflection and calls each foo, which passes the class name to D.P.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;

public class Test : MonoBehaviour {

	public bool isSomeOne;
	public float power;
	// Use this for initialization
	void Start () {

		// Quaternion is a struct, so this local copy is changed and then written back to
		// transform.rotation; eulerAngles (0, 90, 0) on identity gives a 90 degree turn about Y.
		Quaternion qua = Quaternion.identity;//default no rotations....
		qua.eulerAngles = new Vector3(0, 90, 0);
		transform.rotation = qua;
		D.P(qua);


		//------------------------------
		
		List<Type> list = new List<Type> { typeof(Class1), typeof(Class2) };
        object o1 = Activator.CreateInstance(list[0]);
        // GetMethods lists only public methods, so foo is found by name; First throws if no method
        // matches.
        list[0].GetMethods().Where(x => x.Name == "foo").First().Invoke(o1, new object[] { });
        object o2 = Activator.CreateInstance(list[1]);
        list[1].GetMethods().Where(x => x.Name == "foo").First().Invoke(o2, new object[] { });
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    class Class1
    {
        public void foo()
        {
            D.P("Class1");
        }
    }
 
    class Class2
    {
        public void foo()
        {
			D.P("Class2");
        }
    }
}
