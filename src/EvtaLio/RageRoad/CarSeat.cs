using UnityEngine;

namespace EvtaLio.RageRoad {
	public class CarSeat : MonoBehaviour {

                public SeatType Type;
                public bool isDriver;
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}
	}
}
