#!/usr/bin/env bash
# The firms' file servers, on this machine's loopback, for ftpservertransfer.WebRequestput: OpenSSH's sshd with a
# password login on the SFTP ports that the code picks by number (22 and 999 upload, 23 and 998 download), and
# pyftpdlib's FTP server on LD_FTP_PORT, both over the login's home directory. Installs them when missing.
# Settings (environment, local defaults): LD_FTP_PORT (2121), LD_FTP_USER (ldftp), LD_FTP_PASSWORD (ldftp).
set -euo pipefail
LD_FTP_PORT="${LD_FTP_PORT:-2121}"
LD_FTP_USER="${LD_FTP_USER:-ldftp}"
LD_FTP_PASSWORD="${LD_FTP_PASSWORD:-ldftp}"
lcRun=/run/ld-file-servers

if [ ! -x /usr/sbin/sshd ] || ! /usr/bin/python3 -c 'import pyftpdlib' 2>/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq openssh-server python3-pyftpdlib >/dev/null
fi
id "$LD_FTP_USER" >/dev/null 2>&1 || useradd -m -s /bin/sh "$LD_FTP_USER"
echo "$LD_FTP_USER:$LD_FTP_PASSWORD" | chpasswd
lcHome=$(getent passwd "$LD_FTP_USER" | cut -d: -f6)

mkdir -p "$lcRun" /run/sshd
pkill -f "sshd -f $lcRun/sshd_config" || true
pkill -f "pyftpdlib -i 127.0.0.1 -p $LD_FTP_PORT " || true
sleep 0.5
[ -f "$lcRun/host_key" ] || ssh-keygen -q -t ed25519 -N '' -f "$lcRun/host_key"
cat > "$lcRun/sshd_config" <<CONF
ListenAddress 127.0.0.1
Port 22
Port 999
Port 23
Port 998
HostKey $lcRun/host_key
PidFile $lcRun/sshd.pid
PasswordAuthentication yes
KbdInteractiveAuthentication no
UsePAM yes
AllowUsers $LD_FTP_USER
Subsystem sftp internal-sftp
CONF
/usr/sbin/sshd -f "$lcRun/sshd_config"

nohup runuser -u "$LD_FTP_USER" -- /usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p "$LD_FTP_PORT" -w -d "$lcHome" \
    -u "$LD_FTP_USER" -P "$LD_FTP_PASSWORD" > "$lcRun/ftp.log" 2>&1 &
for i in $(seq 50); do
    (exec 3<>"/dev/tcp/127.0.0.1/$LD_FTP_PORT") 2>/dev/null && break
    sleep 0.2
done
echo "file servers: sftp 127.0.0.1:22,999,23,998 and ftp 127.0.0.1:$LD_FTP_PORT, user $LD_FTP_USER, home $lcHome"
