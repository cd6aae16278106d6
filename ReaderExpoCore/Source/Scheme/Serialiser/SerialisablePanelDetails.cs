/*
 * Converts PanelDetails, which keeps panel IDs, positions and sizes in lists, to and from a
 * serialisable struct that keeps them in arrays next to the panel name. IDs go through
 * SerialisableEnumContainer one at a time, while points and sizes are copied as values. Both
 * directions build new collections, so the result shares no list or array with its source.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ReaderExpoCore.Source.Utils;

namespace ReaderExpoCore.Source.Scheme.Serialiser
{
    [Serializable]
    public struct SerialisablePanelDetails
    {
        public string puPanelName;
        public SerialisableEnumContainer[] puPanelIDs;
        public Point[] puPanelPositions;
        public Size[] puPanelSizes;

        public SerialisablePanelDetails(	
            string aPanelName,
            SerialisableEnumContainer[] aPanelIDs,
            Point[] aPanelPositions,
            Size[] aPanelSizes)
        {
            puPanelName = aPanelName;
            puPanelIDs = aPanelIDs;
            puPanelPositions = aPanelPositions;
            puPanelSizes = aPanelSizes;
        }

        public static SerialisablePanelDetails BuildSerialisablePanelDetails(
            PanelDetails aPanelDetails)
        {
            // Conversion by index keeps the order of the IDs, and the positions and sizes are
            // copied in order too; the three lengths are never compared.
            SerialisableEnumContainer[] lSerialisableEnumContainers = new SerialisableEnumContainer[aPanelDetails.PanelIDs.Count];
            for(int i = 0; i < aPanelDetails.PanelIDs.Count; i++)
            {
                lSerialisableEnumContainers[i] = SerialisableEnumContainer.BuildSerialisableEnumContainer(aPanelDetails.PanelIDs[i]);
            }

            Point[] lPositions = new Point[aPanelDetails.PanelPositions.Count];
            aPanelDetails.PanelPositions.CopyTo(lPositions);

            Size[] lSize = new Size[aPanelDetails.PanelSizes.Count];
            aPanelDetails.PanelSizes.CopyTo(lSize);

            return new SerialisablePanelDetails(aPanelDetails.PanelName, lSerialisableEnumContainers, lPositions, lSize);
        }

        public static PanelDetails BuildPanelDetails(SerialisablePanelDetails aSerialisablePanelDetails)
        {
            SerialisableEnumContainer[] lIDs = aSerialisablePanelDetails.puPanelIDs;
            // All three arrays must be non-null: a null puPanelIDs fails on Length, and a null
            // position or size array makes the List constructor throw. For example, two IDs, two
            // points and two sizes give three lists of two entries each.
            EnumContainer[] lTempIDs = new EnumContainer[lIDs.Length];
            for (int i = 0; i < lIDs.Length; i++)
            {
                EnumContainer lTempEnumContainer = SerialisableEnumContainer.BuildEnumContainer(lIDs[i]);
                EnumContainer lUnique = new EnumContainer(lTempEnumContainer.EnumTypeString, lTempEnumContainer.EnumValue, lTempEnumContainer.IntegerValue);
                lTempIDs[i] = lUnique;
            }

            return new PanelDetails(aSerialisablePanelDetails.puPanelName,
                                    new List<EnumContainer>(lTempIDs),
                                    new List<Point>(aSerialisablePanelDetails.puPanelPositions),
                                    new List<Size>(aSerialisablePanelDetails.puPanelSizes));
        }
    }
}
