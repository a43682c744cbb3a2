/*
 * Holds a particle effect reference for a message object and adds no behaviour.
 */
using UnityEngine;
using SimpleJSON;
using System.Xml.Serialization;

public class BigMessage : MonoBehaviour  {
	public ParticleSystem particleFx;
}
