/*
 * Declares only a click delegate that receives the clicked listener.
 */
using System;
using UnityEngine;
using Local;
using Application = UnityEngine.Application;

public class ReizoukoListCellListener : MonoBehaviour {
	public delegate void ReizoukoListCellClicked(ReizoukoListCellListener sender);
}
