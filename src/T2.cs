/*
 * On Start, creates two nested classes through reflection and calls each one's public foo method,
 * which writes its class name with Console.WriteLine.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class T2 : MonoBehaviour
{
	void Start ()
	{
        List<Type> list = new List<Type> { typeof(Class1), typeof(Class2) };
 
        object o1 = Activator.CreateInstance(list[0]);
        // Where followed by First picks the first public method named foo; First throws
        // InvalidOperationException if no method matches.
        list[0].GetMethods().Where(x => x.Name == "foo").First().Invoke(o1, new object[] { });
 
        object o2 = Activator.CreateInstance(list[1]);
        list[1].GetMethods().Where(x => x.Name == "foo").First().Invoke(o2, new object[] { });
	}
 
 
    class Class1
    {
        public void foo()
        {
            Console.WriteLine("Class1");
        }
    }
 
    class Class2
    {
        public void foo()
        {
            Console.WriteLine("Class2");
        }
    }
}
