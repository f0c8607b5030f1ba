/*
 * Marks a bracket side; KnockoutView copies its zone into the renders beneath it.
 */
using UnityEngine;

public class KnockOutViewZone : MonoBehaviour
{
	public int zone = 1;
	public KnockOutViewZone()
	{
		
	}
}
