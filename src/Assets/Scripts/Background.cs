/*
 * A RendererObject background tile that may carry an airplane and a car; the two checks report
 * whether each reference is set.
 */
using UnityEngine;

public class Background : RendererObject
{
		public Airplane airplane;
		public Car car;

		public bool HasAirplane ()
		{
				return airplane != null ? true : false;
		}

		public bool HasCar ()
		{
				return car != null ? true : false;
		}
}
