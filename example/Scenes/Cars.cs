/*
 * Holds the fixed list of cars the build offers, one record per car, and turns a record into a
 * newly created VehicleSettings asset. GarageScene reads All in index order to make the garage's
 * cars and calls Settings once for each.
 */
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The cars of the build: the garage shows them and each track holds a racing prefab of each.
    /// </summary>
    public class CarSpec
    {
        public Garage.AwalibleVehicles Name;
        public string FullName;
        public Garage.CarTypes Type;
        public Garage.DriveType Drive;
        public int Price;
        public int MinLevel;
        /// <summary>
        /// Only the first entry sets this, and the others keep the default false.
        /// </summary>
        public bool OwnedAtStart;
        /// <summary>Engine power range; the other ranges scale with the class.</summary>
        public Vector2 Engine;
        public Vector2 MaxSpeed;

        /// <summary>
        /// GarageScene pairs index i here with its BodyColors[i], so a new car needs a matching
        /// colour entry there.
        /// </summary>
        public static readonly CarSpec[] All =
        {
            new CarSpec { Name = Garage.AwalibleVehicles.GTI, FullName = "GTI", Type = Garage.CarTypes.C, Drive = Garage.DriveType.FWD, Price = 0, MinLevel = 1, OwnedAtStart = true, Engine = new Vector2(2000, 3500), MaxSpeed = new Vector2(180, 220) },
            new CarSpec { Name = Garage.AwalibleVehicles.Mustang, FullName = "Mustang", Type = Garage.CarTypes.M, Drive = Garage.DriveType.RWD, Price = 800, MinLevel = 1, Engine = new Vector2(3000, 5000), MaxSpeed = new Vector2(200, 250) },
            new CarSpec { Name = Garage.AwalibleVehicles.Supra, FullName = "Supra", Type = Garage.CarTypes.J, Drive = Garage.DriveType.RWD, Price = 5000, MinLevel = 3, Engine = new Vector2(3500, 6000), MaxSpeed = new Vector2(220, 280) },
        };

        /// <summary>The car's characteristics asset (VehicleSettings), as the editor saved it.</summary>
        public VehicleSettings Settings()
        {
            // Each call creates a separate ScriptableObject instance, so repeated calls never
            // share one asset.
            VehicleSettings s = ScriptableObject.CreateInstance<VehicleSettings>();
            s.name = Name;
            s.Engine = Engine;
            // The supercharger range takes the car's MaxSpeed values. The ranges after it are
            // literal and identical for every car.
            s.Supercharger = MaxSpeed;
            s.Mass = new Vector2(1500, 1200);
            s.Transmission = new Vector2(0.005f, 0.009f);
            s.WheelsAngle = new Vector2(30, 40);
            s.WheelsAngleMin = new Vector2(25, 35);
            s.WheelsAngleMinSpeed = new Vector2(80, 120);
            s.WheelsBase = new Vector2(0.7f, 0.85f);
            s.Brakes = new Vector2(2500, 4000);
            s.SuspensionLength = new Vector2(0.2f, 0.35f);
            s.SuspensionStrength = new Vector2(35000, 45000);
            s.SuspensionDamp = new Vector2(2000, 2600);
            return s;
        }
    }
}
