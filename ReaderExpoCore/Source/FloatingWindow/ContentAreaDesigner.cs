/*
 * Lets the forms designer edit inside a FloatingWindow: after the normal designer setup, it
 * exposes the window's ContentContainer and HeaderContainer as designable child areas.
 */
using System.Windows.Forms.Design;

namespace ReaderExpoCore.Source.FloatingWindow
{
    public class ContentAreaDesigner : ControlDesigner
    {
        public override void Initialize(System.ComponentModel.IComponent aComponent)
        {
            base.Initialize(aComponent);

            FloatingWindow lSubject = (FloatingWindow)aComponent;

            EnableDesignMode(lSubject.ContentContainer, "ContentContainer");
            EnableDesignMode(lSubject.HeaderContainer, "HeaderContainer");
        }

    }
}
