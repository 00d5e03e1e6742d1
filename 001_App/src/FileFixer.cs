using Velrinia.Application.DownloadAcceleratorManager.Controller.DropArea;
using Velrinia.Tool.Windows;
using Velrinia.Security.Cryptography;
using Velrinia.Application.DownloadAcceleratorManager.Model.Option;
using Velrinia.Application.DownloadAcceleratorManager.View.Option;
