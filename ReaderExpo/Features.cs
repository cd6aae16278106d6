/*
 * Defines the two reader-data features: while active, each one sets its send flag in the reader
 * settings and passes reader data of its own type to its subscribers. The attributes on
 * FeatureType tie each member to the class that is built for it.
 */
using ReaderExpoCore.Source.Feature;
using ReaderExpoCore.Source.Reader;
using ReaderExpoCore.Source.Utils;
using TORRADOR.Readers.FullPage;

namespace ReaderExpo
{
    /// <summary>
    /// The features the program offers; FeatureManager.BuildFeatures creates one of each.
    /// </summary>
    public enum FeatureType
    {
        [InstanceData(typeof(CodelineFeature)), LocalisedStringRef("CodelineFeature")]
        Codeline,
        [InstanceData(typeof(VisibleImageFeature)), LocalisedStringRef("VisibleImageFeature")]
        VisibleImage
    }

    /// <summary>
    /// Asks the reader for one kind of data while active, and passes that data to its panels.
    /// </summary>
    public abstract class ReaderDataFeature : Feature
    {
        private readonly int prSendFlag;
        private readonly DataType prDataType;

        protected ReaderDataFeature(FeatureType aFeature, int aSendFlag, DataType aDataType)
            : base(new EnumContainer(typeof(FeatureType), aFeature))
        {
            prSendFlag = aSendFlag;
            prDataType = aDataType;
        }

        public override void Activate(ref ReaderSettings aSettings)
        {
            // OR sets only this feature's bit, so the flags of other features in the same mask
            // stay as they are.
            aSettings.puDataToSend.send |= prSendFlag;
        }

        public override void Deactivate(ref ReaderSettings aSettings)
        {
            // ANDing with the complement clears only this bit: for example, send 0b11 with flag
            // 0b01 becomes 0b10.
            aSettings.puDataToSend.send &= ~prSendFlag;
        }

        public override void ProcessData(ReaderData aData)
        {
            // Every feature is called with each data item, so data of any other type is dropped
            // here.
            if (aData.DataType == prDataType)
            {
                FireDataEvent(aData);
            }
        }
    }

    public class CodelineFeature : ReaderDataFeature
    {
        public CodelineFeature() : base(FeatureType.Codeline, DataSendSet.Flags.CODELINE, DataType.CD_CODELINE) { }
    }

    public class VisibleImageFeature : ReaderDataFeature
    {
        public VisibleImageFeature() : base(FeatureType.VisibleImage, DataSendSet.Flags.VISIBLEIMAGE, DataType.CD_IMAGEVIS) { }
    }
}
