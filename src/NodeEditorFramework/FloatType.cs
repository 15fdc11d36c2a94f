/*
 * Declares the float connection type for the node editor: identifier "Float", value type float,
 * cyan color and the input and output knob textures.
 */
using System;
using UnityEngine;

namespace NodeEditorFramework {
    public class FloatType : IConnectionTypeDeclaration {
        public string Identifier {
            get { return "Float"; }
        }

        public Type Type {
            get { return typeof(float); }
        }

        public Color Color {
            get { return Color.cyan; }
        }

        public string InKnobTex {
            get { return "Textures/In_Knob.png"; }
        }

        public string OutKnobTex {
            get { return "Textures/Out_Knob.png"; }
        }
    }
}
