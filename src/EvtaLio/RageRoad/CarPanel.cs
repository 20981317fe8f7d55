/*
 * Shows a debug overlay for one CarController. Each frame it records speed, motor torque, brake
 * torque and steer into rolling lists, and OnGUI prints the car name, the signed distance and
 * those lists, with the panels of several cars stacked by Index.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace EvtaLio.RageRoad {
	public class CarPanel : MonoBehaviour {

                public CarController Controller;
                public int Index;
                private List<float> SpeedData;
                private List<float> MotorTorque;
                private List<float> BrakeTorque;
                private List<float> SteeringData;
                public int MaxCount = 10;
                StringBuilder _sb;

                // Use this for initialization
                void Start() {
                        // The lists are created here, and Unity runs Start before the first
                        // Update, so they exist before AddData runs.
                        _sb = new StringBuilder();
                        SpeedData = new List<float>();
                        MotorTorque = new List<float>();
                        BrakeTorque = new List<float>();
                        SteeringData = new List<float>();
                }

                void Update() {
                        AddData(SpeedData, Controller.NowSpeed());
                        AddData(MotorTorque, Controller.NowMotorTorque);
                        AddData(BrakeTorque, Controller.NowBrakeTorque);
                        AddData(SteeringData, Controller.NowSteer);
                }

                /// <summary>
                /// Keeps only the newest MaxCount samples: with 10, the eleventh sample pushes out
                /// the oldest.
                /// </summary>
                void AddData(List<float> records, float newData) {
                        records.Add(newData);
                        if (records.Count > MaxCount) {
                                records.RemoveAt(0);
                        }
                }

                void OnGUI() {
                        GUI.skin.label.normal.textColor = new Color(0, 0, 0, 1);
                        GUI.skin.label.fontSize = 15;
                        GUILayout.BeginVertical();
                        // Each panel is pushed down 400 pixels per Index, so Index 2 starts 800
                        // pixels from the top.
                        GUILayout.Space(400 * Index);
                        GUILayout.Label("Car:" + Controller.gameObject.name);
                        GUILayout.Label("Distance: " + Controller.Distance);
                        DrawData("SpeedData", SpeedData);
                        DrawData("MotorTorque", MotorTorque);
                        DrawData("BrakeTorque", BrakeTorque);
                        DrawData("SteeringData", SteeringData);
                        GUILayout.EndVertical();
                }

                /// <summary>
                /// Reuses one StringBuilder, and each sample prints with one decimal followed by a
                /// dash, as in SpeedData:12.3-0.0-.
                /// </summary>
                void DrawData(string label, List<float> data) {
                        _sb.Clear();
                        _sb.Append(label).Append(":");
                        for (int i = 0; i < data.Count; i++) {
                                _sb.Append(data[i].ToString("F1")).Append("-");
                        }
                        GUILayout.Label(_sb.ToString());
                }
        }
}
