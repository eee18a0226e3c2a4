/*
 * Builds the Channel objects of a measurement from the sensor's active inputs. BuildChannels walks
 * the project's input descriptions in order and asks sensorParameters whether each input's P and T
 * channels are active. For each input it builds the P channel first, then the T channel. Each
 * builder appends a new Channel to measurement.channels and fills it from the input description
 * and the measurement. It also writes the chosen unit back into sensorParameters as a target unit,
 * except for the P channel of an AUX input.
 */
using System;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;

namespace ZenraVex.Communication
{
    public static class ChannelBuilder
    {
        public static void BuildChannels(SensorParameters sensorParameters, Measurement measurement)
        {
            // pChannelCount and pPriority are shared by P and T channels and rise together, so a
            // channel's priority always equals its short-name suffix. Example: input 0 with P and
            // T active and input 1 with only P active give IN1 (suffix 1, priority 1), IN1T (2, 2)
            // and IN2 (3, 3).
            int pChannelCount = 0;
            int pPriority = 1;
            
            for (int inputIndex = 0; inputIndex < measurement.projectProperties.inputDescriptions.Length; inputIndex++)
            {
                if (sensorParameters.IsPChannelActive(inputIndex))
                {
                    BuildPChannel(sensorParameters, measurement, inputIndex, pChannelCount, pPriority);
                    pChannelCount++;
                    pPriority++;
                }
                if (sensorParameters.IsTChannelActive(inputIndex))
                {
                    BuildTChannel(sensorParameters, measurement, inputIndex, pChannelCount, pPriority);
                    pChannelCount++;
                    pPriority++;
                }
            }
        }

        private static void BuildPChannel(SensorParameters sensorParameters, Measurement measurement, int inputIndex, int pChannelCount, int pPriority)
        {
            // The new channel is the last list entry, so every following line addresses it as
            // channels[Count - 1]. This relies on nothing else adding to the list before the
            // method returns.
            measurement.channels.Add(new Channel());
            measurement.channels[measurement.channels.Count-1].name = measurement.projectProperties.inputDescriptions[inputIndex].name;
            measurement.channels[measurement.channels.Count - 1].short_name = measurement.short_name + String.Format("{0}", pChannelCount + 1);

            // If the input's activeChannels flags include AUX, the channel shows auxValUnit and
            // pChannelData's targetUnit is left as it was. Otherwise pUnit is used and is also
            // copied into pChannelData at the same input index.
            if ((measurement.projectProperties.inputDescriptions[inputIndex].activeChannels & InputDescription.ActiveChannel.AUX) == 0)
            {
                measurement.channels[measurement.channels.Count - 1].unit = measurement.projectProperties.inputDescriptions[inputIndex].pUnit;
                sensorParameters.pChannelData[inputIndex].targetUnit = measurement.channels[measurement.channels.Count - 1].unit;
            }
            else
                measurement.channels[measurement.channels.Count - 1].unit = measurement.projectProperties.inputDescriptions[inputIndex].auxValUnit;
            measurement.channels[measurement.channels.Count - 1].interval = measurement.interval;
            measurement.channels[measurement.channels.Count - 1].viewingOptions.color = measurement.nextColor;
            // The default status range spans 0 to the input's pFS; the T channel uses tFS instead.
            measurement.channels[measurement.channels.Count - 1].viewingOptions.setDefaultStatusRange(0, measurement.projectProperties.inputDescriptions[inputIndex].pFS);
            measurement.channels[measurement.channels.Count - 1].viewingOptions.priority = pPriority;
            // inputType carries the 1-based input number, e.g. inputIndex 0 gives "IN1"; T
            // channels add a trailing T.
            measurement.channels[measurement.channels.Count - 1].inputType = String.Format("IN{0}", inputIndex+1);
        }

        private static void BuildTChannel(SensorParameters sensorParameters, Measurement measurement, int inputIndex, int tChannelCount, int pPriority)
        {
            measurement.channels.Add(new Channel());
            
            measurement.channels[measurement.channels.Count - 1].name = measurement.projectProperties.inputDescriptions[inputIndex].name;
            measurement.channels[measurement.channels.Count - 1].short_name = measurement.short_name + String.Format("{0}", tChannelCount + 1);

            measurement.channels[measurement.channels.Count - 1].unit = measurement.projectProperties.inputDescriptions[inputIndex].tUnit;
            // tChannelData is a single object, not indexed by input, so each T channel built
            // overwrites its targetUnit and the last one built wins.
            sensorParameters.tChannelData.targetUnit = measurement.channels[measurement.channels.Count - 1].unit;

            measurement.channels[measurement.channels.Count - 1].interval = measurement.interval;
            measurement.channels[measurement.channels.Count - 1].viewingOptions.color = measurement.nextColor;
            measurement.channels[measurement.channels.Count - 1].viewingOptions.setDefaultStatusRange(0, measurement.projectProperties.inputDescriptions[inputIndex].tFS);
            measurement.channels[measurement.channels.Count - 1].viewingOptions.priority = pPriority;
            measurement.channels[measurement.channels.Count - 1].inputType = String.Format("IN{0}T", inputIndex + 1);
        }

        

    }
}
