// The project's prefabs (Unity's asset database): built once per start and registered with Player.AddPrefab.
using System;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Builds each prefab as a live object and registers it with Player.AddPrefab under a path.
    /// Other components index these static arrays, so their order matters.
    /// </summary>
    public static class Prefabs
    {
        // SystemMetaData's prefab index order (MainController.malePrefabs/femalePrefabs).
        public static readonly string[] Systems = { "Nervous", "Lymphatic", "Respiratory", "URE", "Muscular", "Cardiovascular", "Integumentary", "Skeletal", "Digestive", "All" };
        // PlacematController.nodeDataObjects order; the placemat prefabs carry these names.
        public static readonly string[] Nodes = { "00_Nervous", "01_Digestive", "02_Respiratory", "03_Cardiovascular", "04_Lymphatic", "05_Muscular", "06_Integumentary", "07_ReproductiveEndocrineUrinary", "08_Skeletal", "09_All" };
        /// <summary>
        /// Parts, ZoomPos and ZoomScale run in parallel: index i of each describes the same part,
        /// so all three must keep five entries in the same order.
        /// </summary>
        public static readonly string[] Parts = { "00_Whole", "01_Head", "02_Torso", "03_Arm", "04_Leg" };
        // Zoom anchors (Whole, Head, Torso, Arm, Leg): local position and uniform scale; models stand along +z.
        public static readonly Vector3[] ZoomPos = { Vector3.zero, new Vector3(0, 0, -2.4f), new Vector3(0, 0, -0.8f), new Vector3(-0.9f, 0, -0.4f), new Vector3(0, 0, 1.8f) };
        /// <summary>
        /// For example, index 1 (Head) sits at z -2.4 with scale 2.2.
        /// </summary>
        public static readonly float[] ZoomScale = { 1, 2.2f, 1.6f, 1.8f, 1.5f };

        /// <summary>
        /// Names("Male") gives "Male_Nervous" through "Male_All": ten names in Systems order.
        /// </summary>
        public static string[] Names(string sex) => Array.ConvertAll(Systems, s => sex + "_" + s);

        public static void Build()
        {
            foreach (var sex in new[] { "Male", "Female" })
                foreach (var n in Names(sex)) Player.AddPrefab("Systems/" + n, Model(n, null));
            for (int i = 0; i < Nodes.Length; i++)
                Player.AddPrefab(Nodes[i], Placemat(Nodes[i], !(i == 1 || i == 2 || i == 6 || i == 7 || i == 9)));
            var finger = Make.Obj("TutorialFinger");
            finger.AddComponent<LabelTutorialFinger>();
            // LabelTutorialFinger shows and hides its children, so the visible part sits in a
            // child, 0.2 above the root.
            Make.Obj("Finger", finger.transform, 0, 0.2f, 0).AddComponent<Renderer>();
            Player.AddPrefab("TutorialFinger", finger);
            var icon = Make.Obj("SpinnerIcon");
            icon.AddComponent<UISprite>();
            // PlanetRotate is given -180 on z.
            icon.AddComponent<PlanetRotate>().rotateAmount = new Vector3(0, 0, -180);
            Player.AddPrefab("UI/Spinner", icon);
            // One prefab per Examples.Items entry, registered as "Examples/" plus its name, with a
            // Mesh child 0.5 up. The second tuple value is not used here.
            foreach (var (name, _) in Examples.Items)
            {
                var item = Make.Obj(name);
                Make.Obj("Mesh", item.transform, 0, 0.5f);
                Player.AddPrefab("Examples/" + name, item);
            }
        }

        // A body-system model: the whole body and the four zoom parts (only the whole shown).
        public static GameObject Model(string name, Transform parent)
        {
            var root = Make.Obj(name, parent);
            for (int i = 0; i < Parts.Length; i++)
                Make.Obj("Mesh", Make.Obj(Parts[i], root.transform, active: i == 0).transform).AddComponent<Renderer>();
            return root;
        }

        // A placemat node's model: gendered parts, zoom pieces (when it has any), labels and a sub-object.
        static GameObject Placemat(string name, bool pieces)
        {
            var root = Make.Obj(name);
            var meta = root.AddComponent<Anatomy_SystemMetaData>();
            // The chain is root, then Rotator, then SystemMetaData, then PositionPointsAR and
            // Positioner. Everything the metadata toggles hangs under Positioner.
            var rot = Make.Obj("Rotator", root.transform);
            meta.objectRotation = rot.AddComponent<RotateObject>();
            meta.objectRotation.rotateAmount = new Vector3(0, 0, 30);
            rot.AddComponent<Animation>();
            var data = Make.Obj("SystemMetaData", rot.transform).transform;
            var points = Make.Obj("PositionPointsAR", data).transform;
            meta.pivotPositions = new Transform[Parts.Length];
            for (int i = 0; i < Parts.Length; i++)
            {
                // One pivot per part, built from ZoomPos and ZoomScale.
                var p = Make.Obj(Parts[i] + "Pos", points).transform;
                p.localPosition = ZoomPos[i];
                p.localScale = Vector3.one * ZoomScale[i];
                meta.pivotPositions[i] = p;
            }
            var pos = Make.Obj("Positioner", data).transform;
            meta.positionerObject = pos;
            // Saved showing the whole body: the zoom pieces start hidden (SetZoom never touches them in systems without pieces).
            bool Shown(string n) => !(n.StartsWith("Head") || n.StartsWith("Torso") || n.StartsWith("Arm") || n.StartsWith("Leg"));
            // Shown hides any name starting with Head, Torso, Arm or Leg. So Male, Female, Whole,
            // MaleExtra and FemaleExtra start active, while the four part groups and their Extra
            // versions start hidden.
            GameObject[] One(string n) => new[] { Make.Obj(n, pos, active: Shown(n)) };
            meta.maleObjects = One("Male");
            meta.femaleObjects = One("Female");
            meta.wholeBodyObjects = One("Whole");
            meta.headObjects = One("Head");
            meta.torsoObjects = One("Torso");
            meta.armObjects = One("Arm");
            meta.legObjects = One("Leg");
            meta.labelsToggler = Make.Obj("Labels", pos);
            // The flag computed from the node's index in Build.
            meta.hasPieces = pieces;
            // Extras mirrors the sex and part groups under Positioner but has no whole-body group.
            var sub = Make.Obj("Extras", pos).AddComponent<MetaDataSubObject>();
            GameObject[] Extra(string n) => new[] { Make.Obj(n, sub.transform, active: Shown(n)) };
            sub.maleObjects = Extra("MaleExtra");
            sub.femaleObjects = Extra("FemaleExtra");
            sub.headObjects = Extra("HeadExtra");
            sub.torsoObjects = Extra("TorsoExtra");
            sub.armObjects = Extra("ArmExtra");
            sub.legObjects = Extra("LegExtra");
            return root;
        }
    }
}
