/*
 * Draws a yellow 2.67 by 2.01 wire box around this object.
 */
using UnityEngine;

public partial class BGBround : MonoBehaviour {

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(gameObject.transform.position, new Vector3(2.67f, 2.01f, 0));
    }
}
