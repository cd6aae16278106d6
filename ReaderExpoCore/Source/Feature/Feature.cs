using System.Collections.Generic;
using TORRADOR.Readers.FullPage;
using ReaderExpoCore.Source.Reader;
using ReaderExpoCore.Source.Utils;

namespace ReaderExpoCore.Source.Feature
{
    /// <summary>
    /// A unit of reader work, identified by an enum member. While panels subscribe to DataEvent
    /// the feature is active: Activate edits the reader settings it needs, ProcessData passes the
    /// reader data it handles on to the subscribers, Deactivate undoes the settings edit. The
    /// parameters it accepts are switched on and off by the scheme shown.
    /// </summary>
    public abstract class Feature
    {
        private EnumContainer prFeatureID;
        private FeatureParams prFeatureParams;

        public event DataEventCallback DataEvent;

        protected Feature(EnumContainer aFeatureID, params EnumContainer[] aAcceptedParams)
        {
            prFeatureID = aFeatureID;
            prFeatureParams = new FeatureParams();
            foreach (EnumContainer lParam in aAcceptedParams)
            {
                prFeatureParams.AddAcceptedParam(lParam, true);
            }
        }

        public EnumContainer FeatureID
        {
            get { return prFeatureID; }
        }

        public List<EnumContainer> AcceptedParams
        {
            get { return prFeatureParams.GetAcceptedParams(); }
        }

        public bool IsParamActive(EnumContainer aParam)
        {
            return prFeatureParams.IsParamActive(aParam);
        }

        public void ClearActiveParams()
        {
            prFeatureParams.SetActiveParams(new List<EnumContainer>());
        }

        /// <summary>
        /// Switches on each listed parameter this feature accepts; null switches on none.
        /// </summary>
        public void ActivateFeatureParamRange(List<EnumContainer> aParams)
        {
            if (aParams != null)
            {
                foreach (EnumContainer lParam in aParams)
                {
                    prFeatureParams.SetParamActive(lParam, true);
                }
            }
        }

        public int CountDataEventCallbacks()
        {
            return DataEvent == null ? 0 : DataEvent.GetInvocationList().Length;
        }

        /// <summary> Queued as a SettingsChangeCallback when the first subscriber arrives. </summary>
        public abstract void Activate(ref ReaderSettings aSettings);

        /// <summary> Queued as a SettingsChangeCallback when the last subscriber leaves. </summary>
        public abstract void Deactivate(ref ReaderSettings aSettings);

        /// <summary> Called with every data item the reader sends. </summary>
        public abstract void ProcessData(ReaderData aData);

        protected void FireDataEvent(ReaderData aData)
        {
            if (DataEvent != null)
            {
                DataEvent(aData);
            }
        }
    }
}
