/*
 * Collects the one-time launch options for a virtual machine: optional floppy and ISO images,
 * display protocol, pause, acceleration, stateless mode and a boot order. Ticking Attach Floppy or
 * Attach ISO enables the matching image chooser. The ISO toggle also enables the CD-ROM entry of
 * the boot order, which decides whether that device appears in BootSequence.Sequence. Validate
 * checks only the images whose attach flag is set.
 */
using System;
using Unity;
using VdcDAL;
using System.ComponentModel;

namespace UI.Common
{
    public class RunOnceModel : Model
    {
        bool runAndPause;
        bool hwAcceleration;
        bool runAsStateless;
        BootSequenceModel bootSequence;

        public FieldModel AttachFloppy { get; private set; }
        public ChooseFieldModel FloppyImage { get; private set; }
        public FieldModel AttachIso { get; private set; }
        public ChooseFieldModel IsoImage { get; private set; }
        public ChooseFieldModel DisplayProtocol { get; private set; }
        public bool RunAndPause
        {
            get { return runAndPause; }
            set
            {
                if (runAndPause != value)
                {
                    runAndPause = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("RunAndPause"));
                }
            }
        }
        public bool HwAcceleration
        {
            get { return hwAcceleration; }
            set
            {
                if (hwAcceleration != value)
                {
                    hwAcceleration = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HwAcceleration"));
                }
            }
        }

        public bool RunAsStateless
        {
            get { return runAsStateless; }
            set
            {
                if (runAsStateless != value)
                {
                    runAsStateless = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("RunAsStateless"));
                }
            }
        }

        public BootSequenceModel BootSequence
        {
            get { return bootSequence; }
            set { if (bootSequence != value) { bootSequence = value; OnPropertyChanged(new PropertyChangedEventArgs("BootSequence")); } }
        }

        public bool Reinitialize
        {
            // True only when a floppy is attached and its chosen value is exactly "[sysprep]"; the
            // comparison is case sensitive.
            get { return AttachFloppy.ValueAsBoolean() && FloppyImage.ValueAs<string>().Equals("[sysprep]"); }
        }

        public string FloppyImagePath
        {
            get
            {
                // Yields the chosen floppy image only when a floppy is attached and the choice is
                // not "[sysprep]"; both other cases give an empty string.
                return AttachFloppy.ValueAsBoolean() ?
                    (!Reinitialize ? FloppyImage.ValueAs<string>() : string.Empty)
                    : string.Empty;
            }
        }

        public RunOnceModel(IUnityContainer container)
        {
            AttachFloppy = new FieldModel();
            AttachFloppy.ValueChanged += AttachFloppy_ValueChanged;
            FloppyImage = new ChooseFieldModel();
            AttachIso = new FieldModel();
            AttachIso.ValueChanged += AttachIso_ValueChanged;
            IsoImage = new ChooseFieldModel();
            DisplayProtocol = new ChooseFieldModel();
            // AttachIso_ValueChanged reaches into BootSequence.CdromOption, so BootSequence must
            // be set before the ISO flag changes.
            BootSequence = container.Resolve<BootSequenceModel>();
        }

        void AttachIso_ValueChanged(object sender, EventArgs e)
        {
            IsoImage.IsChangeAllowed = AttachIso.ValueAsBoolean();
            BootSequence.CdromOption.IsChangeAllowed = AttachIso.ValueAsBoolean();
        }

        void AttachFloppy_ValueChanged(object sender, EventArgs e)
        {
            FloppyImage.IsChangeAllowed = AttachFloppy.ValueAsBoolean();
        }

        internal bool Validate()
        {
            // Validity is reset first, so an image left invalid by an earlier check does not fail
            // validation once its attach flag is cleared.
            IsoImage.IsValueValid = true;
            if ((bool)AttachIso.Value)
            {
                IsoImage.Accept(new NotEmptyValidator());
            }

            FloppyImage.IsValueValid = true;
            if ((bool)AttachFloppy.Value)
            {
                FloppyImage.Accept(new NotEmptyValidator());
            }

            // Both checks run before the results are combined, so each chooser gets its own
            // validity flag set.
            return IsoImage.IsValueValid && FloppyImage.IsValueValid;
        }
    }
}
