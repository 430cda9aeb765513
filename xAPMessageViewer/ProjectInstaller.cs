/*
 * Registers the single-instance "xAP" performance counter category when the assembly is installed.
 * The category has three per-second message rate counters and a hub client count. It is left in
 * place on uninstall.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;

namespace PRINOLOR.xAP.Applications.Viewer
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        /// <summary>
        /// Created in InitializeComponent and added to this installer's Installers, so it runs
        /// whenever this installer runs.
        /// </summary>
        private PerformanceCounterInstaller xAPPerformanceCountersInstaller;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.xAPPerformanceCountersInstaller = new System.Diagnostics.PerformanceCounterInstaller();
            // 
            // xAPPerformanceCountersInstaller
            // 
            this.xAPPerformanceCountersInstaller.CategoryHelp = "xAP";
            this.xAPPerformanceCountersInstaller.CategoryName = "xAP";
            this.xAPPerformanceCountersInstaller.CategoryType = System.Diagnostics.PerformanceCounterCategoryType.SingleInstance;
            this.xAPPerformanceCountersInstaller.Counters.AddRange(new System.Diagnostics.CounterCreationData[] {
            new System.Diagnostics.CounterCreationData("Messages in / sec", "xAP messages received per second", System.Diagnostics.PerformanceCounterType.RateOfCountsPerSecond32),
            new System.Diagnostics.CounterCreationData("Messages out / sec", "xAP messages transmitted per second", System.Diagnostics.PerformanceCounterType.RateOfCountsPerSecond32),
            new System.Diagnostics.CounterCreationData("Messages forwarded / sec", "xAP messages forwarded by hub per second", System.Diagnostics.PerformanceCounterType.RateOfCountsPerSecond32),
            new System.Diagnostics.CounterCreationData("Hub clients", "Number of hub clients", System.Diagnostics.PerformanceCounterType.NumberOfItems32)});
            this.xAPPerformanceCountersInstaller.UninstallAction = System.Configuration.Install.UninstallAction.NoAction;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.xAPPerformanceCountersInstaller});
        }

        #endregion

        /// <summary>
        /// RunInstaller(true) lets installation tools create this class and run the installers that
        /// InitializeComponent sets up.
        /// </summary>
        public ProjectInstaller()
        {
            InitializeComponent();
        }
    }
}
