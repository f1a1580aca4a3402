namespace Bootloader.Properties
{
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Bootloader.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static byte[] HitUSB {
            get {
                return ((byte[])(ResourceManager.GetObject("HitUSB")));
            }
        }
        
        internal static global::System.Drawing.Bitmap R8144_1_ {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("R8144_1_")));
            }
        }
        
        internal static global::System.Drawing.Bitmap torvetra_digital_3482 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("torvetra_digital_3482")));
            }
        }
    }
}
