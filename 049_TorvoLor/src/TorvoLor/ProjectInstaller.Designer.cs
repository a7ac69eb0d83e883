using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace TorvoLor
{
    [RunInstaller(true)]
    public class ProjectInstaller : System.Configuration.Install.Installer
    {
        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
        private System.ServiceProcess.ServiceInstaller serviceInstaller1;
        string serviceName = "PELRAVEL Foundation Service";
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public ProjectInstaller()
        {
            InitializeComponent();
        }

        private void ServiceInstaller_Committed(object sender, InstallEventArgs e)
        {
            ServiceController sc = new ServiceController(this.serviceName);
            sc.Start();
        }

        private void serviceInstaller1_AfterInstall(object sender, InstallEventArgs e)
        {
            WriteEventLog("AfterInstall enter");
            ServiceController controller = new ServiceController(this.serviceInstaller1.ServiceName);
            controller.Start();
            WriteEventLog("AfterInstall end");
        }

        private void serviceInstaller1_BeforeUninstall(object sender, InstallEventArgs e)
        {
            WriteEventLog("BeforeUninstall enter");
            WriteEventLog("BeforeUninstall end");
        }
        private void WriteEventLog(string sMessage)
        {
        }
        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 구성 요소 디자이너에서 생성한 코드

        /// <summary> 
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();

            // serviceProcessInstaller1
            //
            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            //
            // serviceInstaller1
            //
            this.serviceInstaller1.DisplayName = "PELRAVEL Foundation Service";
            this.serviceInstaller1.ServiceName = "PELRAVEL Foundation Service";
            this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;

            this.serviceInstaller1.AfterInstall += new System.Configuration.Install.InstallEventHandler(this.serviceInstaller1_AfterInstall);
            this.serviceInstaller1.BeforeUninstall += new System.Configuration.Install.InstallEventHandler(this.serviceInstaller1_BeforeUninstall);
            // 
            // Service1
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});

        }

        #endregion
    }
}
