using System;
using UnityEngine;
using Local;
using LocalEntity;
using Math = Local.LocalMath;
using Application = UnityEngine.Application;

public class ReizoukoListCellListener : MonoBehaviour {
	public delegate void ReizoukoListCellClicked(ReizoukoListCellListener sender);
}
