/*
 * Adds the generic track's extra pieces to a scene that already holds its route. Build looks up a
 * waypoints container, the GameUI canvas with its StartPanel child, and the objects tagged
 * CamFollow and MainCamera, and it walks the level's cars and police car, so all of these must
 * exist before it runs. It lays down the trajectory and racing line, the trick zone, the props,
 * the off-road blocks, each car's parts, the race-screen pieces and the camera and debug helpers.
 * GarageView separately wires the garage's view and back events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Battlehub.SplineEditor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// The generic track's pieces beside the route: the point trajectory and racing line, the trick
    /// camera, props and the off-road blocks, the cars' and police car's parts, the race screen's
    /// speed, map and start cursor, and the debug helpers; and the garage's view-mode camera.
    /// </summary>
    public static class TrackPieces
    {
        public static void Build(LevelManager level)
        {
            TrajectorySpline path = Kit.Obj("Trajectory").AddComponent<TrajectorySpline>();
            path.transform.position = new Vector3(0, 0, 400);
            path.TriggerPoints = Kit.Obj("TriggerPoints", path.transform).transform;
            path.spline = Kit.Add<Spline>("Spline", path.transform);
            // One curve, 6 m of control polygon: GenerateSpline samples it into three points.
            path.spline.ControlPoints = new[] { Vector3.zero, new Vector3(0, 0, 2), new Vector3(0, 0, 4), new Vector3(0, 0, 6) };
            GameObject point = Kit.Obj("PointTrigger");
            point.AddComponent<SphereCollider>().isTrigger = true;
            point.AddComponent<PointTrigger>();
            // The trigger is built once as a scene object, and only what Engine.MakePrefab returns
            // becomes the trajectory's template.
            path.PointTrigger = Engine.MakePrefab(point);
            path.sr = Kit.Add<SplineTrailRenderer>("Trail", path.transform);
            GeneratePath line = Kit.Add<GeneratePath>("RacingLine");
            line.trail = line.gameObject.AddComponent<SplineTrailRenderer>();
            // FindObjectOfType returns null when no waypoints container is loaded, and this line
            // then throws. The list is a new copy, so later edits to it leave the container's own
            // collection unchanged.
            line.pointList = new List<Transform>(Object.FindObjectOfType<RCC_AIWaypointsContainer>().waypoints);

            // The trick zone is a trigger box at z = 250, past the props and short of the
            // trajectory at z = 400.
            TrickCamera trick = Zone("TrickZone", 250).AddComponent<TrickCamera>();
            trick.cam = Kit.Add<Camera>("TrickCam", trick.transform);
            trick.cam.enabled = false;
            trick.cam.gameObject.AddComponent<PostProcessLayer>();
            trick.minTimeInZone = 0.5f;
            trick.maxTimeInZone = 3;

            for (int i = 0; i < 4; i++)
                Prop<StreetCone>("Cone" + i, new Vector3(i % 2 * 4 - 2, 0, 120 + i * 8));
            RoadStopBlock block = Prop<RoadStopBlock>("RoadStopBlock", new Vector3(0, 0, 180));
            block.COM = Kit.Obj("COM", block.transform).transform;
            Prop<Sleep>("Crate", new Vector3(6, 0, 180));
            // The pool's copies are kept by nothing a scene file holds: it is filled as the track is made.
            Kit.Add<Pool>("ConePool").CreatePool(Engine.MakePrefab(Prop<StreetCone>("PooledCone", Vector3.zero).gameObject), 3);

            OffRoadEditor editor = Kit.Add<OffRoadEditor>("OffRoadEditor");
            // Makes one prefab per BlockType name, in the enum's order, each built at the scene
            // root with saved id 0.
            editor.AllBlocks = Enum.GetNames(typeof(OffRoadEditor.BlockType)).Select(n => Engine.MakePrefab(Block(n, null, 0))).ToArray();
            editor.Type = OffRoadEditor.BlockType.TurnLong;
            editor.PlacePosition = Kit.Obj("PlacePosition", editor.transform).transform;
            // Placed in the editor: each block keeps the id it had there.
            editor.newBlock = Block("TurnLong", editor.transform, -2);
            Block("BasicRoad", editor.transform, -1);

            foreach (CarGameManager car in level.AwalibleCars)
            {
                car.gameObject.AddComponent<speedometr>();
                BrakeLights brake = car.gameObject.AddComponent<BrakeLights>();
                brake.lightRenderer = Kit.Add<MeshRenderer>("BrakeLight", car.transform);
                brake.lightRenderer.sharedMaterials = new[] { Kit.Material("Lamp"), Kit.Material("BrakeLight") };
                // Index 1 is the BrakeLight material, the second of the renderer's two slots.
                brake.materialIndex = 1;
                Kit.Add<PlayerNameToCamera>("NameLabel", car.transform).transform.localPosition = new Vector3(0, 2, 0);
                GameObject hood = Kit.Obj("HoodCamera", car.transform);
                hood.AddComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
                hood.AddComponent<RCC_HoodCamera>();
            }
            Kit.Add<PoliceSignals>("Signals", level.pc.PoliceCar.transform);

            // GameObject.Find only sees active objects, so GameUI must be active here or
            // .transform throws. The Speed tag must also exist in the tag list.
            Transform ui = GameObject.Find("GameUI").transform;
            Text speed = Kit.Label("Speed", ui, "0");
            speed.gameObject.tag = "Speed";
            Camera map = Kit.Add<Camera>("MapCamera");
            // The map camera sits 100 m above z = 250, pitched 90° to look straight down. It
            // renders into a 256×256 texture with no depth buffer, which the Map image shows.
            map.transform.position = new Vector3(0, 100, 250);
            map.transform.eulerAngles = new Vector3(90, 0, 0);
            map.orthographicSize = 60;
            map.targetTexture = new RenderTexture(256, 256, 0, RenderTextureFormat.ARGB32);
            map.gameObject.AddComponent<TouchCamera>();
            map.gameObject.AddComponent<PostProcessLayer>();
            RawImage view = Kit.Add<RawImage>("Map", ui);
            view.texture = map.targetTexture;
            // The start panel stays the screen's last child, as a bet race hides it.
            speed.transform.SetAsFirstSibling();
            // Moving the speed label to the front and then the map leaves Map first and Speed
            // second, ahead of everything already on the screen.
            view.transform.SetAsFirstSibling();
            // Transform.Find looks only at direct children, so StartPanel must sit right under
            // GameUI.
            CursorOscillation cursor = Kit.Picture("Cursor", ui.Find("StartPanel")).gameObject.AddComponent<CursorOscillation>();
            cursor.axis = Vector3.up;
            cursor.speed = 4;
            cursor.amplitude = 10;
            cursor.offset = 20;

            ShadowFollow shadow = Kit.Add<ShadowFollow>("ShadowFollow");
            // Both tag lookups return null when no object carries the tag, and the call that
            // follows then throws.
            shadow.target = GameObject.FindGameObjectWithTag("CamFollow").transform;
            Kit.Obj("ShadowProjector", shadow.transform).transform.localPosition = new Vector3(0, 10, 0);
            GameObject main = GameObject.FindGameObjectWithTag("MainCamera");
            main.AddComponent<CameraRecorder>();
            main.AddComponent<temp_GIF_Recorder>();
            GameObject debug = Kit.Obj("DebugTools");
            debug.AddComponent<FPSCounter>();
            debug.AddComponent<RCCResetScene>();
            debug.AddComponent<temp1>();
            debug.AddComponent<temp2>();
        }

        /// <summary>
        /// The garage's camera: it circles the cars until the view mode hands it to the player's
        /// drags and pinches, and R reloads the garage.
        /// </summary>
        public static void GarageView(UnityEvent view, UnityEvent back)
        {
            PivotRotation2 pivot = Kit.Add<PivotRotation2>("CarPivot");
            pivot.rotationSpeed = 10;
            // The camera is tagged MainCamera and placed 8 m behind and 2 m above the pivot, so it
            // moves with the pivot.
            OrbitCam orbit = Kit.Obj("GarageCamera", pivot.transform, true, "MainCamera").AddComponent<OrbitCam>();
            orbit.transform.localPosition = new Vector3(0, 2, -8);
            orbit.gameObject.AddComponent<Camera>();
            orbit.gameObject.AddComponent<PostProcessLayer>();
            orbit.gameObject.AddComponent<RCC_ResetScene>();
            Kit.Add<Canvas>("OrbitCanvas", orbit.transform, false);
            // The view event disables the pivot through a persistent call and starts the orbit
            // through a runtime listener. Unity does not serialize runtime listeners, so a copy of
            // the scene keeps only the disable.
            Kit.Wire(view, pivot, "set_enabled", false);
            // A persistent call takes one argument: the pivot and the zoom range are handed over in code.
            view.AddListener(() => orbit.StartOrbit(pivot.transform, new Vector2(5, 20)));
            // Back calls ExitOutOrbit and re-enables the pivot, undoing what the view event did.
            Kit.Wire(back, orbit, "ExitOutOrbit");
            Kit.Wire(back, pivot, "set_enabled", true);
        }

        static GameObject Zone(string name, float z)
        {
            GameObject zone = Kit.Obj(name);
            zone.transform.position = new Vector3(0, 0, z);
            zone.AddComponent<BoxCollider>().isTrigger = true;
            return zone;
        }

        static T Prop<T>(string name, Vector3 place) where T : Component
        {
            GameObject prop = Kit.Obj(name);
            prop.transform.position = place;
            prop.AddComponent<Rigidbody>();
            prop.AddComponent<BoxCollider>();
            return prop.AddComponent<T>();
        }

        static GameObject Block(string name, Transform parent, int savedId)
        {
            OffroadBlock block = Kit.Add<OffroadBlock>(name, parent);
            // Reflection writes the non-public instanceID field. If OffroadBlock has no such
            // instance field, GetField returns null and SetValue throws.
            typeof(OffroadBlock).GetField("instanceID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(block, savedId);
            return block.gameObject;
        }
    }
}
