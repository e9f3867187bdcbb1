/*
 * Builds a Node from a fixed boolean expression and parses it during construction.
 */
using System;
using UnityEngine;

public class CSLogicalOperation : MonoBehaviour
{
	public CSLogicalOperation ()
	{
		Node node;
		
		node = new Node ( "(3<=2)&&(2>1)".Replace ( " ", string.Empty ).Replace ( "\r", string.Empty ) );
		node.Parse ();
	}
}
