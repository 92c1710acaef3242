/*
 * Turns a driver package folder name into a component record with a display description, a type, a
 * category, an importance and a list of dependencies. The constructor compares the name against a
 * fixed set of known folder names, ignoring case, and each match overwrites the defaults it sets
 * first. After the match, mandatory components get a suffix on their description and unmatched
 * names are moved to the Unknown category. Only the constructor writes these values; the public
 * fields and setters leave later changes to callers.
 */
using System;
using System.Collections.Generic;

namespace NVSlimmer
{
    public class NVComponent
    {
        /// <summary>
        /// One value per recognised folder name plus Unknown; ANSEL is the type for the NvCamera
        /// folder and CrashAnalyzer for DisplayDriverCrashAnalyzer, so type names do not always
        /// follow folder names.
        /// </summary>
        public enum ComponentType
        {
            Unknown,
            Display_Driver,
            Display_NView,
            Display_Optimus,
            Display_Update,
            GFExperience,
            GFExperience_NvStreamSrv,
            HDAudio,
            MSVCRT,
            Node_js,
            NV3DVision,
            NV3DVisionUSB_Driver,
            NvBackend,
            ANSEL,
            NvContainer,
            NVI2,
            NvTelemetry,
            NvVAD,
            NvvHCI,
            PhysX,
            ShadowPlay,
            ShieldWirelessController,
            Update_Core,
            CrashAnalyzer,
            NVWMI,
            NGXCore,
            PPC,
            NvAbHub,
            MiracastAudio,
            NVPCF
        }

        /// <summary>
        /// Unknown is set only for unrecognised folders, at the end of the constructor; recognised
        /// folders without their own category stay in Misc.
        /// </summary>
        public enum Categories
        {
            Core,
            GFExperience,
            NV3DVision,
            Misc,
            Unknown
        }

        /// <summary>
        /// Normal is the first value and so the default for any component not given an importance;
        /// only Display.Driver and NVI2 are Mandatory and only PhysX is Recommended.
        /// </summary>
        public enum Importances
        {
            Normal,
            Recommended,
            Mandatory
        }

        /// <summary>
        /// Filled only for the streaming service, which lists GFExperience, and the 3D Vision
        /// controller driver, which lists NV3DVision; empty for every other name.
        /// </summary>
        public List<ComponentType> Dependencies;
        public ComponentType Type;

        // Properties
        public string Description { get; set; }
        /// <summary>
        /// FolderName keeps the constructor argument exactly as given, while Description shows only
        /// its last segment until a branch replaces it.
        /// </summary>
        public string FolderName { get; set; }
        public Categories Category { get; set; }
        public Importances Importance { get; set; }

        /// <summary>
        /// Matching compares the whole folderName, so NVTELEMETRY matches the NvTelemetry branch,
        /// while a full path such as C:\temp\NvTelemetry matches nothing and ends as Unknown with
        /// Description NvTelemetry.
        /// </summary>
        public NVComponent(string folderName)
        {
            FolderName = folderName;
            Dependencies = new List<ComponentType>();

            // Defaults kept by any name without a branch: the last path segment as Description,
            // type Unknown and category Misc, the category later turned into Unknown.
            Description = System.IO.Path.GetFileName(folderName);
            Category = Categories.Misc;
            Type = ComponentType.Unknown;

            // Traced through: Display.Driver becomes Core display driver (required), type
            // Display_Driver, category Core, importance Mandatory, with no dependencies.
            if (String.Equals(folderName, "Display.Driver", StringComparison.OrdinalIgnoreCase))
            {
                Description = "Core display driver";
                Type = ComponentType.Display_Driver;
                Category = Categories.Core;
                Importance = Importances.Mandatory;
            }
            else if (String.Equals(folderName, "Display.NView", StringComparison.OrdinalIgnoreCase))
            {
                Description = "nView";
                // Branches that set no Category keep the Misc default, so nView is recognised yet
                // filed under Misc.
                Type = ComponentType.Display_NView;
            }
            else if (String.Equals(folderName, "Display.Optimus", StringComparison.OrdinalIgnoreCase))
            {
                Description = "Optimus support";
                Type = ComponentType.Display_Optimus;
                Category = Categories.Core;
            }
            else if (String.Equals(folderName, "Display.Update", StringComparison.OrdinalIgnoreCase))
            {
                Description = "Display driver automatic updater";
                Type = ComponentType.Display_Update;
            }
            else if (String.Equals(folderName, "GFExperience", StringComparison.OrdinalIgnoreCase))
            {
                Description = "GeForce Experience";
                Type = ComponentType.GFExperience;
                Category = Categories.GFExperience;
            }
            else if (String.Equals(folderName, "GFExperience.NvStreamSrv", StringComparison.OrdinalIgnoreCase))
            {
                Description = "GeForce Experience streaming service";
                Type = ComponentType.GFExperience_NvStreamSrv;
                Category = Categories.GFExperience;
                // One of only two branches that add a dependency, naming the GeForce Experience
                // type.
                Dependencies.Add(ComponentType.GFExperience);
            }
            else if (String.Equals(folderName, "HDAudio", StringComparison.OrdinalIgnoreCase))
            {
                Description = "HD Audio";
                Type = ComponentType.HDAudio;
                Category = Categories.Core;
            }
            else if (String.Equals(folderName, "MSVCRT", StringComparison.OrdinalIgnoreCase))
            {
                Description = "Visual C++ runtime components";
                Type = ComponentType.MSVCRT;
            }
            else if (String.Equals(folderName, "nodejs", StringComparison.OrdinalIgnoreCase))
            {
                Description = "Node.js";
                Type = ComponentType.Node_js;
            }
            else if (String.Equals(folderName, "NV3DVision", StringComparison.OrdinalIgnoreCase))
            {
                Description = "3D Vision";
                Type = ComponentType.NV3DVision;
                Category = Categories.NV3DVision;
            }
            else if (String.Equals(folderName, "NV3DVisionUSB.Driver", StringComparison.OrdinalIgnoreCase))
            {
                Description = "3D Vision controller driver";
                Type = ComponentType.NV3DVisionUSB_Driver;
                Category = Categories.NV3DVision;
                Dependencies.Add(ComponentType.NV3DVision);
            }
            else if (String.Equals(folderName, "NvBackend", StringComparison.OrdinalIgnoreCase))
            {
                Description = "NVIDIA Backend";
                Type = ComponentType.NvBackend;
            }
            else if (String.Equals(folderName, "NvCamera", StringComparison.OrdinalIgnoreCase))
            {
                Description = "ANSEL";
                Type = ComponentType.ANSEL;
            }
            else if (String.Equals(folderName, "NvContainer", StringComparison.OrdinalIgnoreCase))
            {
                // NvContainer is recognised but sets no Description, so it keeps the folder name,
                // and it stays in Misc.
                Type = ComponentType.NvContainer;
            }
            else if (String.Equals(folderName, "NVI2", StringComparison.OrdinalIgnoreCase))
            {
                Description = "Install Core";
                Type = ComponentType.NVI2;
                Category = Categories.Core;
                // NVI2 is the second Mandatory entry, so its Description ends as Install Core
                // (required).
                Importance = Importances.Mandatory;
            }
            else if (String.Equals(folderName, "NvTelemetry", StringComparison.OrdinalIgnoreCase))
            {
                Description = "Telemetry";
                Type = ComponentType.NvTelemetry;
            }
            else if (String.Equals(folderName, "NvVAD", StringComparison.OrdinalIgnoreCase))
            {
                Description = "Virtual Audio driver";
                Type = ComponentType.NvVAD;
            }
            else if (String.Equals(folderName, "NvvHCI", StringComparison.OrdinalIgnoreCase))
            {
                Description = "Virtual Host Controller Interface driver";
                Type = ComponentType.NvvHCI;
            }
            else if (String.Equals(folderName, "PhysX", StringComparison.OrdinalIgnoreCase))
            {
                Description = "PhysX";
                Type = ComponentType.PhysX;
                Category = Categories.Core;
                // PhysX is Recommended rather than Mandatory, so its description gets no suffix.
                Importance = Importances.Recommended;
            }
            else if (String.Equals(folderName, "ShadowPlay", StringComparison.OrdinalIgnoreCase))
            {
                // ShadowPlay shares the GFExperience category with GeForce Experience and its
                // streaming service but lists no dependency.
                Description = "ShadowPlay";
                Type = ComponentType.ShadowPlay;
                Category = Categories.GFExperience;
            }
            else if (String.Equals(folderName, "ShieldWirelessController", StringComparison.OrdinalIgnoreCase))
            {
                Description = "Shield wireless controller support";
                Type = ComponentType.ShieldWirelessController;
            }
            else if (String.Equals(folderName, "Update.Core", StringComparison.OrdinalIgnoreCase))
            {
                Description = "Update core";
                Type = ComponentType.Update_Core;
            }
            else if (String.Equals(folderName, "DisplayDriverCrashAnalyzer", StringComparison.OrdinalIgnoreCase))
            {
                Description = "Display driver crash analyzer";
                Type = ComponentType.CrashAnalyzer;
            }
            else if (String.Equals(folderName, "NVWMI", StringComparison.OrdinalIgnoreCase))
            {
                Description = "WMI provider";
                Type = ComponentType.NVWMI;
            }
            else if (String.Equals(folderName, "NGXCore", StringComparison.OrdinalIgnoreCase))
            {
                Description = "NGX Core";
                Type = ComponentType.NGXCore;
            }
            else if (String.Equals(folderName, "PPC", StringComparison.OrdinalIgnoreCase))
            {
                // PPC is filed under Core, as are Display.Driver, Display.Optimus, HDAudio, NVI2
                // and PhysX.
                Description = "USB Type-C Port device driver";
                Type = ComponentType.PPC;
                Category = Categories.Core;
            }
            else if (String.Equals(folderName, "NvAbHub", StringComparison.OrdinalIgnoreCase))
            {
                Description = "AbHub";
                Type = ComponentType.NvAbHub;
            }
            else if (String.Equals(folderName, "Miracast.VirtualAudio", StringComparison.OrdinalIgnoreCase))
            {
                Description = "Miracast Virtual Audio";
                Type = ComponentType.MiracastAudio;
            }
            else if (String.Equals(folderName, "NVPCF", StringComparison.OrdinalIgnoreCase))
            {
                Description = "NVIDIA Platform Controllers and Framework";
                Type = ComponentType.NVPCF;
            }

            // Added after the branch chain so it also covers a Mandatory value set by any branch;
            // only Display.Driver and NVI2 reach it.
            if (Importance == Importances.Mandatory) Description += " (required)";

            // Runs last so it overrides the Misc default only for names that matched no branch;
            // such components keep Normal importance and an empty dependency list.
            if (Type == ComponentType.Unknown) Category = Categories.Unknown;
        }
    }
}
